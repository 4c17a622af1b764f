/*
 * Keeps a named Office command bar's Enabled property in step with the Visio window, using a
 * ButtonEnabled mode fixed at construction. UpdateState is where the state is computed. Document
 * modes need a window with a document, and selection modes need at least one selected shape.
 * Either can also require IsOurs on the document or first shape to equal IsOursStateCheckValue.
 * The bar is looked up by name on each update and written only on change, and the private window
 * handlers pass the relevant window to UpdateState.
 */
#region Using

using System;
using Visio = Microsoft.Office.Interop.Visio;
using Office = Microsoft.Office.Core;

#endregion


namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
	internal sealed class VisiCommandBar : IVisiCommandBar
	{
		#region Fields

		/// <summary>
		/// AlwaysActive, AlwaysActiveLicensed, Licensed and Custom are never recalculated in
		/// UpdateState, so the bar keeps whatever Enabled value it already has.
		/// </summary>
		private ButtonEnabled m_enabledState = ButtonEnabled.AlwaysActive;

		private string m_name;

		/// <summary>
		/// When true, UpdateState also compares IsOurs against m_isOursStateCheckValue; when false,
		/// having a document or a selection is enough.
		/// </summary>
		private bool m_isOursStateCheck;

		/// <summary>
		/// Expected IsOurs result; set to false to enable the bar only for documents or shapes that
		/// are not ours.
		/// </summary>
		private bool m_isOursStateCheckValue = true;

		private IApplication m_application;

		#endregion Fields
		#region Constructors

		/// <summary>
		/// Private so that every instance is built with a name, a mode and an application.
		/// </summary>
		private VisiCommandBar()
		{
		}


		public VisiCommandBar(IApplication application, Office.CommandBar commandBar, ButtonEnabled enabledState)
		{
			// Only the name is kept, not the CommandBar object; UpdateState finds the bar again by
			// this name.
			m_name = commandBar.Name;
			m_enabledState = enabledState;
			m_application = application;

			// connect to events
			VisioEvents_Connect();
		}
		#endregion Constructors

		#region Destructors

		#region IDisposable

		private bool disposed = false;


		/// <summary>
		/// Events are disconnected only on an explicit Dispose, not from the finalizer; once
		/// disposed is set, later calls do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// disconnect to events
					VisioEvents_Disconnect();
				}
			}
			this.disposed = true;
		}


		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}


		~VisiCommandBar()
		{
			Dispose(false);
		}


		#endregion // IDispose

		#endregion

		#region Methods
		
		public void UpdateState(Visio.Window visioWindow)
		{
			// if nothing to test, no reason to recalc
			if (m_enabledState == ButtonEnabled.AlwaysActive ||
				m_enabledState == ButtonEnabled.AlwaysActiveLicensed ||
				m_enabledState == ButtonEnabled.Licensed ||
				m_enabledState == ButtonEnabled.Custom)
				return;

			// Starts false, so a missing window, document or selection, or a mode not matched
			// below, disables the bar.
			bool state = false;

			switch (m_enabledState)
			{
				case ButtonEnabled.DocumentActive:
				case ButtonEnabled.DocumentActiveLicensed:
					// Example: with IsOursStateCheck true and IsOursStateCheckValue false, a
					// document that IsOurs reports as ours gives false and disables the bar.
					if ((visioWindow != null) && (visioWindow.Document != null))
					{
						// if need to check for correct type
						if (m_isOursStateCheck)
							state = VisioDocument.IsOurs(visioWindow.Document, m_application.ApplicationID) == m_isOursStateCheckValue;

						// else simple document based check is enough
						else
							state = true;
					}
					break;

				case ButtonEnabled.SelectionActive:
				case ButtonEnabled.SelectionActiveLicensed:
					if ((visioWindow != null) && (visioWindow.Selection != null))
					{
						// If nothing counts as selected, the skip-subshapes flag is taken out of
						// the iteration mode and the count is read again, so a selection made only
						// of subshapes can still enable the bar; the first item decides IsOurs.
						Visio.Selection visioSelection = visioWindow.Selection;

						// make sure we are set up for just lowest-level shapes
						if (visioSelection.Count == 0)
							visioSelection.IterationMode = visioSelection.IterationMode - (int)Visio.VisSelectionIteration.visSelModeSkipSub;

						// if still nothing selected, exit
						if (visioSelection.Count > 0)
						{
							// if need to check for correct type
							if (m_isOursStateCheck)
								state = VisioShape.IsOurs(VisioSelection.FirstItem(visioSelection), m_application.ApplicationID) == m_isOursStateCheckValue;

							// else selection based check is enough
							else
								state = true;
						}
					}
					break;
			}

			// change to correct state
			Office.CommandBars bars = m_application.VisioApplication.CommandBars as Office.CommandBars;
			// Enabled is written only when it differs from the computed state.
			Office.CommandBar commandBar = bars[m_name];

			if ((commandBar != null) && (commandBar.Enabled != state))
				commandBar.Enabled = state;
		}


		#region Event Relay Methods

		#region Events_Connect / Events_Disconnect

		private void VisioEvents_Connect()
		{
		}


		private void VisioEvents_Disconnect()
		{
		}
		#endregion // Events_Connect / Events_Disconnect

		#region Objects Events

		private void VisioApplicationEvent_NoEventsPending(Visio.Application visioApplication)
		{
			UpdateState(visioApplication.ActiveWindow);
		}


		private void VisioApplication_AppObjActivated(Visio.Application visioApplication)
		{
			UpdateState(visioApplication.ActiveWindow);
		}


		private void VisioApplication_SelectionChanged(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}


		private void VisioApplication_WindowActivated(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}


		private void VisioApplication_WindowOpened(Visio.Window visioWindow)
		{
			UpdateState(visioWindow);
		}


		private void VisioApplication_BeforeWindowClosed(Visio.Window visioWindow)
		{
			// When the last window is closing, null is passed so document and selection modes
			// compute false instead of testing the window that is about to go.
			if (visioWindow.Application.Windows.Count == 1)
				UpdateState(null);
			else
				UpdateState(visioWindow);
		}


		#endregion // Objects Events

		#endregion // Event Relay Methods

		#endregion // Methods

		#region Public Properties

		/// <summary>
		/// Changes take effect at the next UpdateState call.
		/// </summary>
		public bool IsOursStateCheck
		{
			get { return m_isOursStateCheck; }
			set { m_isOursStateCheck = value; }
		}


		public bool IsOursStateCheckValue
		{
			get { return m_isOursStateCheckValue; }
			set { m_isOursStateCheckValue = value; }
		}

	#endregion // Public Properties


	}
}
