namespace Offerwall
{
    /// <summary>
    /// An SDK's name and state.
    /// </summary>
    public class SDKInfo
    {
        public string name;
        public SDKStatus status;
    }
}
