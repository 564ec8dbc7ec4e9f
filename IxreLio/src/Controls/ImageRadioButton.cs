/*
 * Provides image buttons that act as one radio group: pressing one releases every other button in
 * the same shared list. Each button joins a group when a list is assigned to RBContainer, which
 * also adds the button to that list. Press releases the others, sets its own colour to
 * PressedColor and raises OnPressed only when the button was not already pressed. Whether a button
 * is pressed is judged only by comparing its current colour with PressedColor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public class ImageRadioButton : ImageButtonBase
    {
        private const string _appearance = "Image Radio Button Appearance";

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color PressedColor { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color ReleasedColor { get; set; }

        List<ImageRadioButton> m_container;

        /// <summary>
        /// Write-only. Assigning a list adds this button to it, so buttons that are given the same
        /// list form one group.
        /// </summary>
        public List<ImageRadioButton> RBContainer
        {
            set
            {
                m_container = value;
                m_container.Add(this);
            }
        }

        public delegate void _OnPressed();
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event _OnPressed OnPressed = delegate { };

        public ImageRadioButton()
            : base()
        {
            Click += new EventHandler(OnClick);
            PressedColor = AppearanceSettings.ButtonMain;
            ReleasedColor = Color.FromArgb(64, 64, 64);
            DisabledColor = Color.LightGray;
        }

        /// <summary>
        /// Pressed state is read from the current colour. A fresh button holds Color.Empty, so its
        /// first Press counts as a change and raises OnPressed.
        /// </summary>
        private bool Pressed()
        {
            return m_current == PressedColor;
        }

        /// <summary>
        /// Clicking an already pressed button keeps it pressed and repaints it but does not raise
        /// OnPressed again. Without a container, only this button's own state changes.
        /// </summary>
        public void Press()
        {
            if (m_container != null)
                foreach (ImageRadioButton rb in m_container)
                    if (rb != this)
                        rb.Release();

            bool wasReleased = !Pressed();
            m_current = PressedColor;
            Invalidate();
            if (wasReleased)
                OnPressed();
        }

        /// <summary>
        /// Changes only the colour and raises no event. This keeps Press from triggering handlers
        /// on the buttons it releases.
        /// </summary>
        void Release()
        {
            m_current = ReleasedColor;
            Invalidate();
        }

        void OnClick(object sender, EventArgs e)
        {
            Press();
        }

        /// <summary>
        /// Disabled buttons skip this fill; the base overlay then uses the LightGray set in the
        /// constructor.
        /// </summary>
        protected override void DoPaint(PaintEventArgs pevent)
        {
            if (Enabled)
                using (var brush = new SolidBrush(m_current))
                    pevent.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}
