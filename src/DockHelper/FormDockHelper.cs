/*
 * Positions one form flush against a chosen side of another form. It matches that form's height
 * for Left and Right, or its width for Top and Bottom, and can stretch the docked form to the
 * right edge of the screen's working area. The constructor subscribes to the other form's move and
 * resize events. Each of those events, like FillToRight, recomputes the whole rectangle through
 * Dock.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DockHelper
{
    // Keeps a form against one side of another form, and again each time that form moves or is resized.
    public class FormDockHelper
    {
        public enum DockLocation
        {
            Left,
            Right,
            Top,
            Bottom,
        }

        #region private members

        private Form m_Form;
        private Form m_DockForm;
        private DockLocation m_DockLocation;
        private bool m_bFillToRight;

        #endregion

        public FormDockHelper(Form form, Form dockForm, DockLocation dockLocation, bool fillToRight)
        {
            m_Form = form;
            m_DockForm = dockForm;
            m_DockLocation = dockLocation;
            m_bFillToRight = fillToRight;

            m_DockForm.LocationChanged += new EventHandler(event_DockFormChanged);
            m_DockForm.SizeChanged += new EventHandler(event_DockFormChanged);
            Dock();
        }

        public void FillToRight(bool fillToRight)
        {
            m_bFillToRight = fillToRight;
            Dock();
        }

        private void event_DockFormChanged(object sender, EventArgs e)
        {
            Dock();
        }

        private void Dock()
        {
            // For example, a dock form at (0, 0, 400, 500) with Right keeps the form's width w and
            // gives (400, 0, w, 500); with fill on and a working-area right edge of 1920, the
            // width becomes 1520.
            Rectangle dock = m_DockForm.Bounds;
            Rectangle bounds = m_Form.Bounds;

            switch (m_DockLocation)
            {
                case DockLocation.Left:
                    bounds = new Rectangle(dock.Left - bounds.Width, dock.Top, bounds.Width, dock.Height);
                    break;
                case DockLocation.Right:
                    bounds = new Rectangle(dock.Right, dock.Top, bounds.Width, dock.Height);
                    break;
                case DockLocation.Top:
                    bounds = new Rectangle(dock.Left, dock.Top - bounds.Height, dock.Width, bounds.Height);
                    break;
                case DockLocation.Bottom:
                    bounds = new Rectangle(dock.Left, dock.Bottom, dock.Width, bounds.Height);
                    break;
            }

            if (m_bFillToRight)
            {
                // The stretch is applied after the switch, whatever the dock side, and uses the
                // working area of the screen that holds most of the dock form.
                bounds.Width = Screen.GetWorkingArea(m_DockForm).Right - bounds.Left;
            }

            m_Form.Bounds = bounds;
        }
    }
}
