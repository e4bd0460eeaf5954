/*
 * Possible SDK states, from canceled or waiting through failed, test and inited.
 */
namespace Offerwall
{
    public enum SDKStatus
    {
        CANCELED,
        WAITING,
        FAILED,
        TEST,
        INITED
    }
}
