/*
 * Supplies the QuotePix ribbon in Visio through Office's IRibbonExtensibility callbacks.
 * GetCustomUI returns ribbon XML embedded in the assembly. OnRibbonLoad keeps the IRibbonUI and
 * subscribes to Visio document, window and license events, and each of those events invalidates
 * the ribbon. Office then calls GetEnabled, GetVisible, OnGetPressed and GetImage again, and these
 * read the active document, the license state and the engine's per-document settings. Clicks do no
 * work here: OnAction and OnToggleAction queue a Visio marker event whose string names the
 * application ID and an action. OnRibbonLoad must run before the other callbacks, because they use
 * the fields it sets.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;

using System.Drawing;

using Jalteren.VisiHelpers.MSVisio;

namespace Jalteren.QuotePix
{
	[ComVisible(true)]
	public class AppRibbon : IRibbonExtensibility
	{
		/// <summary>
		/// Compared with Application.GetInstance.LicenseState; while they are equal, every
		/// license-dependent button is disabled and the HVAC cable buttons are hidden.
		/// </summary>
		private const string CustomerLicenseState = "{A76880B5-2D73-47ff-BC2A-C7829DDA04B9}";

		/// <summary>
		/// Set in OnRibbonLoad before any Visio event is subscribed, so the handlers below can call
		/// Invalidate on it.
		/// </summary>
		private IRibbonUI ribbon;
		/// <summary>
		/// Visio application taken from the shared Application singleton; the click, enabled and
		/// visible callbacks read ActiveDocument from it.
		/// </summary>
		private Microsoft.Office.Interop.Visio.Application _visioApplication;


		public AppRibbon()
		{
		}


		/// <summary>
		/// Shared by the created, opened and before-close document events; Invalidate makes Office
		/// query every control's callbacks again, so enabled and visible states follow the new set
		/// of documents.
		/// </summary>
		private void OnDocumentStateChanged(Microsoft.Office.Interop.Visio.Document visioDocument)
		{
			ribbon.Invalidate();
		}


		/// <summary>
		/// The active document changes with the active window, so the ribbon is queried again.
		/// </summary>
		private void OnWindowActivated(Microsoft.Office.Interop.Visio.Window visioWindow)
		{
			ribbon.Invalidate();
		}


		/// <summary>
		/// The licensed argument is not read; GetEnabled and GetVisible read the current license
		/// state themselves when Office calls them after the invalidation.
		/// </summary>
		private void OnLicenseStateChanged(bool licensed)
		{
			ribbon.Invalidate();
		}


		#region Public method bridges to ribbon XML

		/// <summary>
		/// The ribbonID argument is not read, so the same embedded XML is returned for every ID, or
		/// null if the resource is not found.
		/// </summary>
		public string GetCustomUI(string ribbonID)
		{
			return GetResourceText("Jalteren.QuotePix.Ribbon.xml");
		}


		/// <summary>
		/// Called by Office once the XML from GetCustomUI is loaded; the ribbon reference is stored
		/// first so any event subscribed below can invalidate it.
		/// </summary>
		public void OnRibbonLoad(IRibbonUI ribbonUI)
		{
			this.ribbon = ribbonUI;
			_visioApplication = Application.GetInstance.VisioApplication;
			_visioApplication.DocumentCreated += OnDocumentStateChanged;
			_visioApplication.DocumentOpened += OnDocumentStateChanged;
			_visioApplication.BeforeDocumentClose += OnDocumentStateChanged;
			_visioApplication.WindowActivated += OnWindowActivated;
			Application.GetInstance.Application_LicenseStateChanged += OnLicenseStateChanged;
		}


		/// <summary>
		/// isPressed is not read; the queued action decides the new state, and OnGetPressed reports
		/// it afterwards from the engine's document settings. Unknown IDs are ignored here, unlike
		/// in OnAction.
		/// </summary>
		public void OnToggleAction(IRibbonControl control, bool isPressed)
		{
			// Example: for an ApplicationID of QP the queued string becomes "/app=QP
			// /action=QP_ToggleSmartTags".
			string action = "/app=" + Application.GetInstance.ApplicationID + " /action=";

			switch (control.Id)
			{
					//Status
				case "btnBOMStatusWindow":
					// QueueMarkerEvent only queues the string; the action runs when Visio raises
					// the marker event, not during this callback.
					_visioApplication.QueueMarkerEvent(action + "QP_ToggleBOMStatusWindow");
					break;
				case "btnBOMStatusSmartTags":
					_visioApplication.QueueMarkerEvent(action + "QP_ToggleSmartTags");
					break;
			}
		}


		/// <summary>
		/// Each known control ID maps to exactly one action name, built and queued the same way as
		/// in OnToggleAction.
		/// </summary>
		public void OnAction(IRibbonControl control)
		{
			string action = "/app=" + Application.GetInstance.ApplicationID + " /action=";

			switch (control.Id)
			{
					//Design
				case "btnNewDocument":
					_visioApplication.QueueMarkerEvent(action + "QP_NewDoc");
					break;
				case "btnConfigureDocument":
					_visioApplication.QueueMarkerEvent(action + "QP_ConfigDocFromTemplate");
					break;
				case "btnDefineBOMItems":
					_visioApplication.QueueMarkerEvent(action + "QP_ConfigDoc");
					break;
				case "btnProjectData":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowProjectProperties");
					break;
				case "btnConvertShapes":
					_visioApplication.QueueMarkerEvent(action + "QP_ConvertShape");
					break;
				case "btnIncludePages":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowIncludePages");
					break;
				case "btnLinkDataToShapes":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowLinkDataOptions");
					break;

					//Reports
				case "btnReports":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowReportOptions");
					break;

					//Preferences
				case "btnPreferences":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowOptions");
					break;

					//Help
				case "btnHelp":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowHelp");
					break;
				case "btnQuotePixOnline":
					_visioApplication.QueueMarkerEvent(action + "QP_Support");
					break;
				case "btnRegister":
					_visioApplication.QueueMarkerEvent(action + "QP_EnterKey");
					break;
				case "btnAbout":
					_visioApplication.QueueMarkerEvent(action + "QP_ShowAbout");
					break;

				//HVAC
				case "btnUpdateTOC":
					_visioApplication.QueueMarkerEvent(action + "QP_CreateTOC");
					break;
				case "btnCableGroupEdit":
					_visioApplication.QueueMarkerEvent(action + "QP_CableGroupEdit");
					break;
				case "btnCopyCableToPage":
					_visioApplication.QueueMarkerEvent(action + "QP_CopyCableToPage");
					break;
				case "btnMoveCableToPage":
					_visioApplication.QueueMarkerEvent(action + "QP_MoveCableToPage");
					break;

				// An ID from the ribbon XML with no case here throws, so each new button needs its
				// own case in this switch.
				default:
					throw new System.Exception(String.Format("Unsupported button ID: '{0}'", control.Id));
			}
		}


		/// <summary>
		/// Maps each control ID to a bitmap from the project resources.
		/// </summary>
		public Bitmap GetImage(IRibbonControl control)
		{
			switch(control.Id)
			{
					//Design
				case "btnNewDocument":
					return Jalteren.QuotePix.Properties.Resources.NewDoc_32;
				case "btnConfigureDocument":
					return Jalteren.QuotePix.Properties.Resources.ConfigFromTemplate_32;
				case "btnDefineBOMItems":
					return Jalteren.QuotePix.Properties.Resources.ConfigDoc_32;
				case "btnProjectData":
					return Jalteren.QuotePix.Properties.Resources.Properties_32;

					//Status
				case "btnBOMStatusWindow":
					return Jalteren.QuotePix.Properties.Resources.BOMStatusWin_32;
				case "btnBOMStatusSmartTags":
					return Jalteren.QuotePix.Properties.Resources.SmartTag_32;

				case "btnConvertShapes":
					return Jalteren.QuotePix.Properties.Resources.ConfigShape_32;
				case "btnIncludePages":
					return Jalteren.QuotePix.Properties.Resources.IncludePages_32;
				case "btnLinkDataToShapes":
					return Jalteren.QuotePix.Properties.Resources.DataLink_32;

					//Reports
				case "btnReports":
					return Jalteren.QuotePix.Properties.Resources.BOMReport_32;

					//Preferences
				case "btnPreferences":
					return Jalteren.QuotePix.Properties.Resources.Preferences_32;

					//Help
				case "btnHelp":
					return Jalteren.QuotePix.Properties.Resources.Help_32;
				case "btnQuotePixOnline":
					return Jalteren.QuotePix.Properties.Resources.Online_32;
				case "btnRegister":
					return Jalteren.QuotePix.Properties.Resources.Register_32;
				case "btnAbout":
					return Jalteren.QuotePix.Properties.Resources.About_32;

				case "btnCopyCableToPage":
					return Jalteren.QuotePix.Properties.Resources.CablePageCopy_32x32;
				case "btnMoveCableToPage":
					return Jalteren.QuotePix.Properties.Resources.CablePageMove_32x32;
				case "btnCableGroupEdit":
					return Jalteren.QuotePix.Properties.Resources.CableGroupEdit_32x32;

				// Unknown IDs throw instead of returning no image.
				default:
					throw new System.Exception(String.Format("Unsupported button ID: '{0}'", control.Id));
			}
		}


		/// <summary>
		/// Used for button enabled state only 
		/// </summary>
		public bool GetEnabled(IRibbonControl control)
		{
			// Three groups: btnNewDocument depends only on the license; Preferences and the Help
			// group are always enabled; every other button needs an active document and a license
			// state different from CustomerLicenseState.
			switch (control.Id)
			{
					//Design
				case "btnNewDocument":
					return Application.GetInstance.LicenseState != CustomerLicenseState;

				case "btnConfigureDocument":
					// The opposite of the buttons below: enabled only when the active document is
					// not yet ours, such as a plain Visio drawing, while the others need a
					// document that already is.
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return !VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

				case "btnDefineBOMItems":
					// Both conditions are checked before IsOurs, so IsOurs is never called without
					// an active document.
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

				case "btnProjectData":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;


				case "btnBOMStatusWindow":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
				
				case "btnBOMStatusSmartTags":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;


				case "btnConvertShapes":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
				
				case "btnIncludePages":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

				case "btnLinkDataToShapes":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;


					//Reports
				case "btnReports":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

					//Preferences
				case "btnPreferences":
					// Always enabled, so preferences and help stay reachable with no document open
					// and in any license state.
					return true;

					//Help
				case "btnHelp":
					return true;
				case "btnQuotePixOnline":
					return true;
				case "btnRegister":
					return true;
				case "btnAbout":
					return true;

				//HVAC						
				case "btnUpdateTOC":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
					
				case "btnCopyCableToPage":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
				case "btnMoveCableToPage":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
				case "btnCableGroupEdit":
					if (_visioApplication.ActiveDocument != null &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

				default:
					throw new System.Exception(String.Format("Unsupported button ID: '{0}'", control.Id));
			}
		}


		/// <summary>
		/// Pressed state of the two toggle buttons, read from the engine's settings for the active
		/// document.
		/// </summary>
		public bool OnGetPressed(IRibbonControl control)
		{
			switch (control.Id)
			{
				case "btnBOMStatusWindow":
					// Each link is null-checked in order (engine, active document, then the
					// engine's record for that document), so a document the engine does not track
					// reads as not pressed.
					if (Application.GetInstance.Engine != null &&
						Application.GetInstance.Engine.VisioApplication.ActiveDocument != null &&
						Application.GetInstance.Engine.Documents(Application.GetInstance.Engine.VisioApplication.ActiveDocument) != null)
						return Application.GetInstance.Engine.Documents(Application.GetInstance.Engine.VisioApplication.ActiveDocument).BOMDisplayStatusWindow;
					return false;
				case "btnBOMStatusSmartTags":
					if (Application.GetInstance.Engine != null &&
						Application.GetInstance.Engine.VisioApplication.ActiveDocument != null &&
						Application.GetInstance.Engine.Documents(Application.GetInstance.Engine.VisioApplication.ActiveDocument) != null)
						return Application.GetInstance.Engine.Documents(Application.GetInstance.Engine.VisioApplication.ActiveDocument).BOMDisplaySmartTags;
					return false;

				default:
					throw new System.Exception(String.Format("Unsupported button ID: '{0}'", control.Id));
			}

		}


		/// <summary>
		/// Used for button visible state only 
		/// </summary>
		public bool GetVisible(IRibbonControl control)
		{
			// Computed before the switch for every control; false whenever no document is active.
			bool hvacVisible = _visioApplication.ActiveDocument != null &&
				Engine.GetInstance.Documents(_visioApplication.ActiveDocument).IsHVACDocument;

			// A cable button is shown only when all of these hold: an active document, an HVAC
			// document, a license state different from CustomerLicenseState, and IsOurs true for
			// the document.
			switch (control.Id)
			{
				case "btnCopyCableToPage":
					// The nested ifs give the same result as the combined conditions in the two
					// cases below.
					if (_visioApplication.ActiveDocument != null)
						if (hvacVisible &&
							Application.GetInstance.LicenseState != CustomerLicenseState)
							return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
								Engine.GetInstance.ApplicationID);
					return false;
				case "btnMoveCableToPage":
					if (_visioApplication.ActiveDocument != null &&
						hvacVisible &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;
				case "btnCableGroupEdit":
					if (_visioApplication.ActiveDocument != null &&
						hvacVisible &&
						Application.GetInstance.LicenseState != CustomerLicenseState)
						return VisioDocument.IsOurs(_visioApplication.ActiveDocument,
							Engine.GetInstance.ApplicationID);
					return false;

				default:
					throw new System.Exception(String.Format("Unsupported button ID: '{0}'", control.Id));
			}
		}


		#endregion
		#region Helpers

		/// <summary>
		/// Looks up a manifest resource by name, ignoring case, so "jalteren.quotepix.ribbon.xml"
		/// also matches; returns its whole text, or null when no resource has that name.
		/// </summary>
		private static string GetResourceText(string resourceName)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			string[] resourceNames = asm.GetManifestResourceNames();
			for (int i = 0; i < resourceNames.Length; ++i)
			{
				if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
				{
					// The using block disposes the reader and its stream once the text is read.
					using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
					{
						if (resourceReader != null)
							return resourceReader.ReadToEnd();
					}
				}
			}
			return null;
		}


		#endregion
	}
}
