namespace Jalteren.QuotePix
{
    internal sealed partial class Application
    {
        private void VisioEvents_Connect() { throw new System.NotImplementedException(); }
        private void VisioEvents_Disconnect() { throw new System.NotImplementedException(); }
    }
}
