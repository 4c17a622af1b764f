namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
    internal sealed partial class VisiCommandBarButton
    {
        private void VisioEvents_Connect() { throw new System.NotImplementedException(); }
        private void VisioEvents_Disconnect() { throw new System.NotImplementedException(); }
    }

    internal sealed partial class VisiCommandBarPopUp
    {
        private void VisioEvents_Connect() { throw new System.NotImplementedException(); }
        private void VisioEvents_Disconnect() { throw new System.NotImplementedException(); }
    }
}
