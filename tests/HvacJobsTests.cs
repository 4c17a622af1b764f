/*
 * These tests run the add-in's HVAC cable jobs on one drawing with a Supply and a Return page:
 * table of contents, copying and moving cables between pages, jumping to a cable's mate, group
 * editing of properties, the warning on duplicating a page, and when the ribbon shows the cable
 * buttons. Most tests open Drawing in a test host and, through WithDrawing, load an AddIn in the
 * trial state. Any dialog an action will open is answered beforehand with Dialogs.AnswerNext.
 * Cables are linked as mates through the Hyperlink.qp_Mate.SubAddress cell, which holds
 * "page/shape".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Jalteren.Licensing;
using Jalteren.QuotePix;
using Microsoft.Office.Core;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class HvacJobsTests
    {
        // Supply: cables Duct.1 and Duct.2 (its "size" row has another name; its mate is gone), a 2-D BOM item and a
        // non-BOM line. Return: Duct.5, the mate of Duct.1. Both cables on Supply have the Jump action.
        internal const string Drawing =
            "<Drawing><DocumentSheet><Cell N='User.Application' F='\"quotepix\"'/></DocumentSheet>" +
            "<Page ID='0' Name='Supply'>" +
            "<Shape ID='1' NameU='Duct.1' OneD='1'><Cell N='Prop.qp_IsBOMItem' F='TRUE'/><Cell N='Prop.Size.Label' F='\"Size\"'/>" +
            "<Cell N='Prop.Size' F='\"100\"'/><Cell N='Prop.Note.Label' F='\"Note\"'/><Cell N='Prop.Note' F='\"a\"'/><Cell N='Hyperlink.qp_Mate.SubAddress' F='\"Return/Duct.5\"'/>" + JumpAction + "</Shape>" +
            "<Shape ID='2' NameU='Duct.2' OneD='1'><Cell N='Prop.qp_IsBOMItem' F='TRUE'/><Cell N='Prop.Width.Label' F='\"size\"'/><Cell N='Prop.Width' F='\"100\"'/><Cell N='Prop.Note.Label' F='\"Note\"'/><Cell N='Prop.Note' F='\"b\"'/>" +
            "<Cell N='Hyperlink.qp_Mate.SubAddress' F='\"Return/Duct.9\"'/>" + JumpAction + "</Shape>" +
            "<Shape ID='3' NameU='Box.3'><Cell N='Prop.qp_IsBOMItem' F='TRUE'/><Cell N='Prop.Size.Label' F='\"Size\"'/><Cell N='Prop.Size' F='\"100\"'/></Shape>" +
            "<Shape ID='4' NameU='Line.4' OneD='1'/></Page>" +
            "<Page ID='1' Name='Return'><Shape ID='5' NameU='Duct.5' OneD='1'><Cell N='Prop.qp_IsBOMItem' F='TRUE'/>" +
            "<Cell N='Hyperlink.qp_Mate.SubAddress' F='\"Supply/Duct.1\"'/></Shape></Page></Drawing>";

        /// <summary>
        /// The &amp;quot; entities are XML escapes, so the stored formula holds plain quotes, as
        /// the copy test checks.
        /// </summary>
        private const string JumpAction = "<Cell N='Actions.qp_Jump.Action' F='QUEUEMARKEREVENT(&quot;/app=quotepix /action=Jump&quot;)'/>";

        /// <summary>The drawing in a host with the add-in loaded, in the trial state.</summary>
        private static void WithDrawing(Action<Visio.Application, Visio.Document, AddIn> test)
        {
            Visio.Application host;
            Visio.Document drawing = TestHost.OpenDrawing(Drawing, out host);
            // The using disposes the add-in after the test body even when an assert throws.
            using (AddIn addIn = new AddIn(host).InTrial()) { test(host, drawing, addIn); }
        }

        [Fact]
        public void Create_TOC_lists_every_other_page_with_a_link_and_an_update_replaces_the_entries()
        {
            WithDrawing((host, drawing, addIn) =>
            {
                // The second run comes after Plant is added, to show that an update rewrites the
                // existing contents page rather than adding a second one.
                addIn.Perform("QP_CreateTOC");
                drawing.Pages.Add().Name = "Plant";
                addIn.Perform("QP_CreateTOC");

                // The four pages are Supply, Return, Plant and the contents page, which lists
                // every page but itself.
                Assert.Equal(4, drawing.Pages.Count);
                Assert.Equal("Table of Contents", host.ActivePage.Name);
                List<string> links = new List<string>();
                // Each entry is read as "text>link". The order of the list follows the page order.
                foreach (Visio.Shape entry in host.ActivePage.Shapes) { links.Add(entry.Text + ">" + entry.get_CellsU("Hyperlink.qp_TOCEntry.SubAddress").get_ResultStr(0)); }
                Assert.Equal(new[] { "Supply>Supply", "Return>Return", "Plant>Plant" }, links);
            });
        }

        [Fact]
        public void Copy_puts_the_selected_cables_on_the_picked_page_and_makes_each_original_and_copy_mates()
        {
            WithDrawing((host, drawing, addIn) =>
            {
                Visio.Shape duct = drawing.Pages["Supply"].Shapes["Duct.1"];
                host.ActiveWindow.Select(duct, (short)Visio.VisSelectArgs.visSelect);
                // Box.3 has no OneD cell, so it is a 2-D BOM item. It is selected to show that
                // only cables are copied.
                host.ActiveWindow.Select(drawing.Pages["Supply"].Shapes["Box.3"], (short)Visio.VisSelectArgs.visSelect);
                PickPage("Return");

                addIn.Perform("QP_CopyCableToPage");

                Visio.Page target = drawing.Pages["Return"];
                // Return held only Duct.5 before, so two shapes means Box.3 was left out.
                Assert.Equal(2, target.Shapes.Count);
                Visio.Shape copy = target.Shapes[2];
                Assert.False(duct.Deleted);
                // The mate link is checked in both directions. The original stays in place.
                Assert.Same(copy, CableUtilities.GetMate(duct));
                Assert.Same(duct, CableUtilities.GetMate(copy));
                Assert.Equal("QUEUEMARKEREVENT(\"/app=quotepix /action=Jump\")", copy.get_CellsU("Actions.qp_Jump.Action").FormulaU);
            });
        }

        [Fact]
        public void Move_deletes_the_originals_and_links_the_mate_of_a_moved_cable_to_its_copy()
        {
            WithDrawing((host, drawing, addIn) =>
            {
                // Plant starts empty, so its shapes are only the moved copies.
                drawing.Pages.Add().Name = "Plant";
                host.ActiveWindow.Select(drawing.Pages["Supply"].Shapes["Duct.1"], (short)Visio.VisSelectArgs.visSelect);
                host.ActiveWindow.Select(drawing.Pages["Supply"].Shapes["Duct.2"], (short)Visio.VisSelectArgs.visSelect);
                PickPage("Plant");

                addIn.Perform("QP_MoveCableToPage");

                // Only the two cables leave Supply. Box.3 and Line.4 remain, in their original
                // order.
                Assert.Equal(new[] { "Box.3", "Line.4" }, Names(drawing.Pages["Supply"].Shapes));
                // Only Duct.1 has a Prop.Size row, so the shape holding Size 100 is its copy.
                Visio.Shape moved = drawing.Pages["Plant"].Shapes[1];
                Assert.Equal("100", moved.get_CellsU("Prop.Size").get_ResultStr(0));
                // Duct.5 pointed at Duct.1. After the move it points at that cable's copy.
                Assert.Same(moved, CableUtilities.GetMate(drawing.Pages["Return"].Shapes["Duct.5"]));
                // The mate of Duct.2, Return/Duct.9, never existed, so its copy gets no mate.
                Assert.Null(CableUtilities.GetMate(drawing.Pages["Plant"].Shapes[2]));
            });
        }

        [Fact]
        public void Jump_from_a_cables_action_shows_and_selects_its_mate_and_does_nothing_when_the_mate_is_gone()
        {
            WithDrawing((host, drawing, addIn) =>
            {
                // The action queues a marker event that runs when the host is idle, hence DoIdle
                // before each assert. Duct.2's mate is absent, so the page stays Supply.
                drawing.Pages["Supply"].Shapes["Duct.2"].ExecuteAction("qp_Jump");
                host.DoIdle();
                Assert.Equal("Supply", host.ActivePage.Name);

                drawing.Pages["Supply"].Shapes["Duct.1"].ExecuteAction("qp_Jump");
                host.DoIdle();
                Assert.Equal("Return", host.ActivePage.Name);
                Assert.Equal("Duct.5", host.ActiveWindow.Selection[1].Name);
            });
        }

        [Fact]
        public void Group_edit_writes_a_changed_value_to_every_selected_cable_with_that_label()
        {
            WithDrawing((host, drawing, addIn) =>
            {
                Visio.Shapes supply = drawing.Pages["Supply"].Shapes;
                // Duct.1 labels its Size row "Size", Duct.2 labels its Width row "size", and Box.3
                // is a 2-D item with a "Size" row.
                foreach (string name in new[] { "Duct.1", "Duct.2", "Box.3" }) { host.ActiveWindow.Select(supply[name], (short)Visio.VisSelectArgs.visSelect); }
                Dialogs.AnswerNext<SettingsForm>(form =>
                {
                    // The settings object is reached by property name through TypeDescriptor, so
                    // the test needs no concrete settings type.
                    object settings = Dialogs.Settings<object>(form);
                    TypeDescriptor.GetProperties(settings)["Size"].SetValue(settings, "150");
                    form.DialogResult = DialogResult.OK;
                });

                addIn.Perform("QP_CableGroupEdit");

                Assert.Equal("150", supply["Duct.1"].get_CellsU("Prop.Size").get_ResultStr(0));
                // The label match ignores case, so Duct.2's Width row takes 150. Its Note is
                // untouched, and Box.3 keeps 100 because it is not a cable.
                Assert.Equal("150", supply["Duct.2"].get_CellsU("Prop.Width").get_ResultStr(0));
                Assert.Equal("b", supply["Duct.2"].get_CellsU("Prop.Note").get_ResultStr(0));
                Assert.Equal("100", supply["Box.3"].get_CellsU("Prop.Size").get_ResultStr(0));
            });
        }

        [Fact]
        public void Duplicating_a_page_warns_when_the_page_holds_a_cable()
        {
            Visio.Application host;
            Visio.Document drawing = TestHost.OpenDrawing(Drawing, out host);
            drawing.Pages.Add().Name = "Plant";
            // This add-in is not put in the trial state.
            using (new AddIn(host))
            {
                host.ActiveWindow.Page = drawing.Pages["Plant"];
                // CloseAll returns the captions of the dialogs it closed. Plant holds no cable, so
                // none appear.
                Assert.Empty(Dialogs.CloseAll(() => drawing.Pages["Plant"].Duplicate()));

                host.ActiveWindow.Page = drawing.Pages["Supply"];
                // Supply holds cables, so duplicating it raises exactly one QuotePix message.
                Assert.Equal(new[] { "QuotePix" }, Dialogs.CloseAll(() => drawing.Pages["Supply"].Duplicate()));
            }
        }

        [Fact]
        public void The_ribbon_shows_the_cable_buttons_for_an_HVAC_document_only_and_not_while_expired_or_with_no_document()
        {
            Visio.Application host;
            Visio.Document drawing = TestHost.OpenDrawing(Drawing, out host);
            using (AddIn addIn = new AddIn(host))
            {
                AppRibbon ribbon = (AppRibbon)addIn.Ribbon;
                ribbon.OnRibbonLoad(new RibbonUI());
                // Before a licence state is set, the cable buttons stay hidden even for an HVAC
                // drawing.
                Assert.False(ribbon.GetVisible(new RibbonControl("btnCopyCableToPage")));

                addIn.Application.LicenseState = QLMSupport.LicenseGuid_TrialActive;
                foreach (string id in new[] { "btnCopyCableToPage", "btnMoveCableToPage", "btnCableGroupEdit" }) { Assert.True(ribbon.GetVisible(new RibbonControl(id))); }

                // A new document, marked only by User.Application, becomes active. The cable
                // buttons are hidden while it is.
                Visio.Document other = host.Documents.Add(string.Empty);
                QuotePix.Document.SetCellFormula(other.DocumentSheet, "User.Application", "\"quotepix\"");
                Assert.False(ribbon.GetVisible(new RibbonControl("btnMoveCableToPage")));

                other.Close();
                drawing.Close();
                // With every document closed, the buttons are hidden.
                Assert.False(ribbon.GetVisible(new RibbonControl("btnCableGroupEdit")));
            }
        }

        private static void PickPage(string pageName)
        {
            // Checks the named page in the first CheckedListBox of the next PageListForm and
            // confirms with OK. It must be called before the action that opens the form.
            Dialogs.AnswerNext<PageListForm>(form =>
            {
                CheckedListBox pages = Dialogs.Find<CheckedListBox>(form, list => true);
                pages.SetItemChecked(pages.Items.IndexOf(pageName), true);
                form.DialogResult = DialogResult.OK;
            });
        }

        /// <summary>
        /// Names are kept in collection order, because the move test compares them with an ordered
        /// array.
        /// </summary>
        private static List<string> Names(Visio.Shapes shapes)
        {
            List<string> names = new List<string>();
            foreach (Visio.Shape shape in shapes) { names.Add(shape.Name); }
            return names;
        }

        /// <summary>
        /// Invalidate does nothing. OnRibbonLoad only needs an IRibbonUI to hold.
        /// </summary>
        private sealed class RibbonUI : IRibbonUI
        {
            public void Invalidate() { }
        }

        /// <summary>
        /// Carries only the Id that the ribbon callbacks use to tell buttons apart.
        /// </summary>
        private sealed class RibbonControl : IRibbonControl
        {
            internal RibbonControl(string id) { Id = id; }
            public string Id { get; private set; }
        }
    }
}
