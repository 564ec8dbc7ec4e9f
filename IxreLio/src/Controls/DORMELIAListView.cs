/*
 * Shows a vertical list of item controls stacked top to bottom, with a custom scroll bar built
 * from two rounded panels. Add places each item's control below the previous one, decides whether
 * the bar shows and recomputes how many content pixels one slider pixel stands for;
 * ArrangeScrollBar, run on Load and by Clear, sizes the bar and slider and sets the slider's
 * limits. The wheel, slider drags and bar clicks all go through _ScrollDown and _ScrollUp, which
 * move the slider and add to a fractional offset that MoveItems applies to every item in whole
 * pixels. Without SmoothScrolling, wheel notches instead scroll by the hidden part of the next
 * item past the edge. OnScrolledDown fires at the bottom only after EnableScrollDownCheck, and
 * Clear turns that off again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;

namespace IxreLio.Controls
{
	[ToolboxItem(true)]
	public partial class DORMELIAListView : UserControl 
	{
		private int m_halfSlider		= 0;
		/// <summary>
		/// Lowest and highest position of the slider's centre, in this control's coordinates.
		/// </summary>
		private int m_minPos			= 0;
		private int m_maxPos			= 0;
		/// <summary>
		/// Pixels the slider can travel: bar height less slider height.
		/// </summary>
		private int m_sliderRange		= 0;
		private double m_lengthPerPixel	= 0;
		/// <summary>
		/// Item movement still owed; MoveItems applies its whole part and keeps the fraction for
		/// the next call.
		/// </summary>
		private double m_itemsShift		= 0;
		private bool m_moveSlider		= false;
		/// <summary>
		/// Cursor Y inside the slider when the drag began.
		/// </summary>
		private int m_locY				= 0;
		
		private List<ICSSListViewItem> m_items = new List<ICSSListViewItem>();

		[Browsable(true), Category("Scroll Bar Appearance")]
		public Color ScrollBackColor { get; set; }
		[Browsable(true), Category("Scroll Bar Appearance")]
		public Color SliderColor { get; set; }
		[Browsable(true), Category("Scroll Bar Appearance")]
		public int ScrollBarThickness { get; set; }
		[Browsable(true), Category("Scroll Bar Appearance")]
		public int ScrollBarRightShift { get; set; }
		[Browsable(true), Category("Scroll Bar Appearance")]
		public int ScrollBarVerticalShift { get; set; }
		[Browsable(true), Category("Scroll Bar Appearance"), DefaultValue(false)]
		public bool SmoothScrolling { get; set; }

		private bool ScrollDownCheckEnabled { get; set; }

		[Browsable(true), Category("Scroll Bar Appearance"), DefaultValue(false)]
		public bool AlwaysShowScrollBar { get; set; }
		/// <summary>
		/// Pixels one wheel notch scrolls; each further notch in the same direction within half
		/// a second scrolls ScrollWheelGrow more.
		/// </summary>
		[Browsable(true), Category("Scroll Bar Appearance")]
		public int MinScrollWheelLength { get; set; } = 1;
		[Browsable(true), Category("Scroll Bar Appearance")]
		public int ScrollWheelGrow { get; set; }
		/// <summary>
		/// No scrolling while the list is being filled.
		/// </summary>
		public bool ScrollLocked { get; set; }
		private int m_wheelStep = 0;
		private DateTime m_lastWheel = DateTime.MinValue;

		/// <summary>
		/// The width the items get: the client width less the scroll bar when it is shown.
		/// </summary>
		public int ActualWidth => ClientRectangle.Width - (scrollBar.Visible ? scrollBar.Width + ScrollBarRightShift : 0);

		public int ItemsCount() => m_items.Count;

		public ICSSListViewItem GetItem(int index) => m_items[index];

		public delegate void _OnScrolledDown();
		public event _OnScrolledDown OnScrolledDown = () => { };

		public DORMELIAListView()
		{
			InitializeComponent();
			// Hooked here rather than in InitializeComponent.
			MouseWheel += DORMELIAListView_MouseWheel;
			ScrollDownCheckEnabled = false;
		}

		private void DORMELIAListView_MouseWheel(object sender, MouseEventArgs e)
		{
			// m_wheelStep starts at 0, whose sign matches no real delta, so the first notch always
			// uses MinScrollWheelLength. With a minimum of 1 and a growth of 2, quick notches down
			// scroll 1, 3, then 5 pixels.
			bool sameDirection = Math.Sign(e.Delta) == Math.Sign(m_wheelStep) && (DateTime.Now - m_lastWheel).TotalMilliseconds < 500;
			int step = sameDirection ? Math.Abs(m_wheelStep) + ScrollWheelGrow : MinScrollWheelLength;
			m_wheelStep = e.Delta < 0 ? -step : step;
			m_lastWheel = DateTime.Now;
			if (e.Delta < 0)
				_ScrollDown(step);
			else
				_ScrollUp(step); 
		}

		private void EnableScroll()
		{
			// The bar shows when forced or when the items are taller than the control.
			scrollBar.Visible = AlwaysShowScrollBar || GetItemsHeight() > Height;
		}

		private int GetItemsHeight()
		{
			int ret = 0;
			foreach (var item in m_items)
			{
				ret += item.Height();
			}
			return ret;
		}

		public void Clear()
		{
			ScrollDownCheckEnabled = false;
			foreach (var item in m_items)
			{
				Controls.Remove(item.Control());
			}
			m_items.Clear();
			EnableScroll();
			// Any later Add recomputes this ratio.
			m_lengthPerPixel = -1;
			// Puts the slider back at the top of its bar.
			ArrangeScrollBar();
		}

		public void Add(ICSSListViewItem item)
		{
			Rectangle bounds = new Rectangle();

			bounds.X		= 0;
			// Below the last item wherever the list is scrolled to.
			bounds.Y		= GetItemsHeight() + (m_items.Count > 0 ? m_items[0].Control().Top : 0);
			bounds.Width	= ClientRectangle.Width;
			bounds.Height	= item.Height();

			m_items.Add(item);

			var ctrl = item.Control();
			Controls.Add(ctrl);
			ctrl.Bounds = bounds;

			EnableScroll();

			if (scrollBar.Visible)
			{
				int shift = scrollBar.Width + ScrollBarRightShift;
				foreach (var i in m_items)
				{
					var c = i.Control();
					// Only controls still at the full client width are passed the narrowed width.
					if (c.Width == ClientRectangle.Width)
						i.ShiftForSlider(c.Width - shift);
				}
			}

			// Content pixels per slider pixel. With 600 px of items, a list 160 px high and a 100 px
			// slider range this is 4.4.
			m_lengthPerPixel = scrollBar.Visible ? (double)(GetItemsHeight() - ClientRectangle.Height) / m_sliderRange : 0;
		}

		private void ArrangeScrollBar()
		{
			scrollBar.BackColor = ScrollBackColor;
			slider.BackColor	= SliderColor;

			Rectangle sBarBounds = new Rectangle();

			sBarBounds.Width	= ScrollBarThickness;
			sBarBounds.Height	= ClientRectangle.Height - 2 * ScrollBarVerticalShift;
			sBarBounds.Y		= ScrollBarVerticalShift;
			sBarBounds.X		= ClientRectangle.Width - ScrollBarRightShift - ScrollBarThickness;

			scrollBar.Bounds	= sBarBounds;

			Rectangle sliderBounds = new Rectangle();

			sliderBounds.X		= 0;
			sliderBounds.Y		= 0;
			sliderBounds.Width	= scrollBar.Width;
			// The slider is three times as tall as the bar is wide.
			sliderBounds.Height	= scrollBar.Width * 3;

			slider.Bounds		= sliderBounds;

			// With thickness 10, vertical shift 5 and height 160: bar 150 high, slider 30, half
			// 15, limits 20 and 140, range 120.
			m_halfSlider		= slider.Height / 2;
			m_minPos			= scrollBar.Bounds.Y + m_halfSlider;
			m_maxPos			= scrollBar.Bounds.Y + scrollBar.Height - m_halfSlider;
			m_sliderRange		= scrollBar.Height - slider.Height;

			scrollBar.Init();
			slider.Init();
			EnableScroll();
		}

		private void MoveItems()
		{
			// Splits the offset toward zero: 4.4 moves items up 4 and keeps 0.4; -4.4 moves them
			// down 4 and keeps -0.4.
			int sign = m_itemsShift >= 0 ? 1 : -1;
			m_itemsShift *= sign;

			int shift = (int)m_itemsShift;
			m_itemsShift -= shift;
			m_itemsShift *= sign;
			
			shift *= sign;

			if (shift == 0)
				return;

			for (int i = 0; i < m_items.Count; ++i)
			{
				var c = m_items[i].Control();
				var b = c.Bounds;
				b.Y -= shift;
				c.Bounds = b;
				
			}
		}

		/// <summary>
		/// With true, returns the first item that reaches past the bottom edge; with false, the
		/// last item whose top sits above the top edge; null if none.
		/// </summary>
		private Control GetNextInvisibleItem(bool upDown)
		{
			if (upDown)
			{
				for (int i = 0; i < m_items.Count; ++i)
				{
					var c = m_items[i].Control();
					if (c.Bounds.Y + c.Bounds.Height > ClientRectangle.Height)
						return c;
				}

				return null;
			}

			for(int i = m_items.Count - 1; i >= 0; --i)
			{
				var c = m_items[i].Control();
				if(c.Bounds.Y < ClientRectangle.Y)
					return c;
			}

			return null;
		}

		private int GetScrollUpperPos()
		{
			return scrollBar.Bounds.Y;
		}

		private int GetScrollDownPos()
		{
			return GetScrollUpperPos() + scrollBar.Height;
		}

		private void _ScrollDown(int step, bool mouseMove = false)
		{
			if (ScrollLocked)
				return;
			var sBounds = slider.Bounds;
			// The slider's centre has reached m_maxPos, so the list is at its end.
			if(GetScrollUpperPos() + sBounds.Y + m_halfSlider >= m_maxPos)
			{
				if(ScrollDownCheckEnabled)
					OnScrolledDown();
				m_itemsShift = 0;
				return;
			}

			Control nextItem = null;

			if (SmoothScrolling || mouseMove)
			{
				// The slider's centre stops at the end of its bar, where the check above finds it.
				step = Math.Min(step, m_maxPos - GetScrollUpperPos() - m_halfSlider - sBounds.Y);
				sBounds.Y += step;
				m_itemsShift += step * m_lengthPerPixel;
			}
			else
			{
				nextItem = GetNextInvisibleItem(true);
				if (nextItem == null)
				{
					if (ScrollDownCheckEnabled)
						OnScrolledDown();
					return;
				}

				int height = nextItem.Bounds.Y < ClientRectangle.Height ? nextItem.Bounds.Height - (ClientRectangle.Height - nextItem.Bounds.Y) : nextItem.Bounds.Height;
				// Converts content pixels to slider pixels, rounded. Item at Y 140, 50 high, in a
				// 160 px view: 30 px hidden, and at 4.4 the slider moves (int)(6.8 + 0.5) = 7.
				int shift = (int)(height / m_lengthPerPixel + 0.5);
				sBounds.Y += shift;

				m_itemsShift += height;
			}

			slider.Bounds = sBounds;
			MoveItems();

			// Only the item-step path sets nextItem, so this fires once the last item has been
			// brought into view.
			if (ScrollDownCheckEnabled && nextItem == m_items[m_items.Count - 1])
				OnScrolledDown();
		}

		private void _ScrollUp(int step, bool mouseMove = false)
		{
			if (ScrollLocked)
				return;
			var sBounds = slider.Bounds;

			if(GetScrollUpperPos() + sBounds.Y + m_halfSlider <= m_minPos)
			{
				m_itemsShift = 0;
				return;
			}

			if (SmoothScrolling || mouseMove)
			{
				// Stops the slider at the top of its bar.
				step = Math.Min(step, sBounds.Y);
				sBounds.Y -= step;
				m_itemsShift -= step * m_lengthPerPixel;
			}
			else
			{
				var prev = GetNextInvisibleItem(false);
				if (prev == null)
					return;
				// A partly shown item scrolls only by its hidden top: at Y -20 and 50 high it
				// scrolls 20.
				int height = (prev.Bounds.Y + prev.Bounds.Height) > ClientRectangle.Y ? -prev.Bounds.Y : prev.Bounds.Height;
				int shift = (int)(height / m_lengthPerPixel + 0.5);
				sBounds.Y -= shift;

				m_itemsShift -= height;
			}

			slider.Bounds = sBounds;
			MoveItems();
		}

		private void DORMELIAListView_Load(object sender, EventArgs e)
		{
			ArrangeScrollBar();
		}

		private void slider_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_moveSlider = true;
				// The slider moves with the cursor, so e.Y in later moves is measured against this
				// fixed grab point and it never needs updating.
				m_locY = e.Y;
			}
		}

		private void slider_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_moveSlider = false;
			}
		}

		private void slider_MouseMove(object sender, MouseEventArgs e)
		{
			if (!m_moveSlider)
				return;

			int diff = e.Y - m_locY;

			if (diff > 0)
				_ScrollDown(diff, true);
			else
				_ScrollUp(-diff, true);
		}

		private void scrollBar_MouseClick(object sender, MouseEventArgs e)
		{
			int cur = slider.Bounds.Y + m_halfSlider;

			int y = e.Y;

			// Clamping the click to the range the slider's centre can reach means the slider
			// centres on the click, or stops at the end: with half 15, a click at 5 counts as 15.
			if (y < m_halfSlider)
				y = m_halfSlider;
			if (y > scrollBar.Height - m_halfSlider)
				y = scrollBar.Height - m_halfSlider;

			int step = y - cur;
			if (step > 0)
			{
				_ScrollDown(step, true);
			}
			else
			{
				_ScrollUp(-step, true);
			}
		}

		public void EnableScrollDownCheck()
		{
			ScrollDownCheckEnabled = true;
			// With the scroll bar hidden the event fires at once rather than waiting for a scroll
			// to reach the bottom.
			if (!scrollBar.Visible)
				OnScrolledDown();
		}
	}
}
