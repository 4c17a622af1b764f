/*
 * Defines shared command-bar types: flags for when a button is enabled, which parent an owned item
 * belongs to, a contract for updating state from a Visio window, and event signatures for caption,
 * enabled, licensed and button-state changes.
 */
namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Visio;
    using System;

    /// <summary>
    /// Values are bit flags, so DocumentActiveLicensed is 2 | 8 = 10; Custom is zero and so sets no
    /// flag.
    /// </summary>
    [Flags()]
    internal enum ButtonEnabled
    {
        Custom = 0,
        AlwaysActive = 1,
        DocumentActive = 2,
        SelectionActive = 4,
        Licensed = 8,
        AlwaysActiveLicensed = AlwaysActive | Licensed,
        DocumentActiveLicensed = DocumentActive | Licensed,
        SelectionActiveLicensed = SelectionActive | Licensed,
    }

    internal enum IsOursParent
    {
        None,
        Page,
        Document,
    }

    internal interface IVisiCommandBar
    {
        void UpdateState(Window visioWindow);
        void Dispose();
    }

    internal delegate void ECommandBars_CaptionChanged_EventHandler(string actionId, string caption);
    internal delegate void ECommandBars_EnabledChanged_EventHandler(string actionId, bool enabled);
    internal delegate void ECommandBars_LicensedChanged_EventHandler(bool licensed);
    internal delegate void ECommandBars_StateChanged_EventHandler(string actionId, MsoButtonState state);
}
