/*
 * SDK wrapper contract: initialize with a name and expose SDKInfo.
 */
namespace Offerwall
{
    public interface IWrapper
    {
        void Init(string name);
        SDKInfo info { get; }
    }
}
