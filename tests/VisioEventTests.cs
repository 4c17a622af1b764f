using Jalteren.VisiHelpers.MSVisio;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class VisioEventTests
    {
        [Fact]
        public void A_marker_queued_by_a_shape_names_the_application_action_and_the_shape()
        {
            Visio.Application host;
            Visio.Document document = TestHost.OpenDrawing(
                "<Drawing><Page ID='0' Name='First'/><Page ID='1' Name='Second'><Shape ID='3' NameU='Cable.3'>" +
                "<Cell N='Actions.qp_Jump.Action' F='QUEUEMARKEREVENT(\"/app=quotepix /action=Jump /extra=1\")'/></Shape></Page></Drawing>", out host);
            Visio.Shape shape = document.Pages["Second"].Shapes[1];
            string context = null;
            host.MarkerEvent += (app, sequence, text) => context = app.get_EventInfo((int)Visio.VisEventCodes.visEvtIdMostRecent);

            shape.ExecuteAction("qp_Jump");
            host.DoIdle();

            Visio.Document markerDocument;
            Visio.Page markerPage;
            Visio.Shape markerShape;
            string applicationID, action;
            string[] parameters;
            VisioEvent.GetVisioObjectsFromAddonString(context, host, out markerDocument, out markerPage, out markerShape, out applicationID, out action, out parameters);

            Assert.Equal("quotepix", applicationID);
            Assert.Equal("Jump", action);
            Assert.Same(document, markerDocument);
            Assert.Same(document.Pages["Second"], markerPage);
            Assert.Same(shape, markerShape);
            Assert.Equal(new[] { "/extra=1" }, parameters);
        }
    }
}
