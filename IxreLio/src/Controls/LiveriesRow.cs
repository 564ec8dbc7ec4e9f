using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxreLio.Controls
{
    /// <summary>
    /// A panel that contains a row of liveries.
    /// </summary>
    public class LiveriesRow : Panel, ICSSListViewItem
    {
        private const int DEFAULT_LIVERY_GAP = 10;
        private const int DEFAULT_HEIGHT_GAP = 10;

        /// <summary>
        /// The minimum gap between liveries.
        /// </summary>
        public int MinLiveryGap { get; set; }

        /// <summary>
        /// The gap between the bottom of the liveries and the bottom of the panel
        /// </summary>
        public int LiveryHeightGap { get; set; }


        /// <summary>
        /// The gap between the right edge panel and the right edge of the livery
        /// That is supposed to be filled by the slider
        /// </summary>
        public int SliderGap { get; set; }



        public LiveriesRow(int width, int sliderGap)
        {
            MinLiveryGap = DEFAULT_LIVERY_GAP;
            LiveryHeightGap = DEFAULT_HEIGHT_GAP;
            this.SliderGap = sliderGap;
            this.Width = width;
        }

        public Control Control()
        {
            return this;
        }
        int ICSSListViewItem.Height()
        {
            return Height;
        }

        /// <summary>
        /// Changes the width of the row and rearranges the liveries to leave room for the slider
        /// </summary>
        /// <param name="width"></param>
        public void ShiftForSlider(int width)
        {
            // Make sure there is a reason to rearrange the livery
            if (Width == width)
            {
                // Same width means nothing to rearrange or repaint.
                return;
            }

            Width = width;
            ArrangeLiveries(true);
            Invalidate();
        }

        /// <summary>
        /// Gets the gap between liveries
        /// </summary>
        public int GetLiveriesGap()
        {
            if (this.Controls.Count < 3)
            {
                return this.MinLiveryGap;
            }
            // Second livery's X minus the first's width only gives the gap while the first livery
            // sits at X 0, as AddLivery places it.
            return this.Controls[1].Location.X - this.Controls[0].Width;
        }

        /// <summary>
        /// Sets the gap between liveries
        /// This is supposed to be used when shifting some liveries to other rows
        /// so that the equal gap is maintained in all rows
        /// </summary>
        /// <param name="gap"></param>
        public void SetLiveriesGap(int gap)
        {
            // Fewer than two liveries have no gap to set.
            if (this.Controls.Count < 2)
            {
                return;
            }

            Point l = this.Controls[1].Location;

            l.X = this.Controls[0].Width + gap;
            for (int i = 1; i < this.Controls.Count; i++)
            {
                this.Controls[i].Location = l;
                l.X += this.Controls[i].Width + gap;
            }
        }

        /// <summary>
        /// Arranges the liveries so that they are spread evenly and look nice
        /// Will also handle the case of slider gap
        /// </summary>
        /// <param name="useSliderGap"></param>
        private void ArrangeLiveries(bool useSliderGap)
        {
            int totalWidth = 0;
            Point l;

            if (this.Controls.Count < 2)
            {
                return;
            }

            foreach (Control c in this.Controls)
            {
                totalWidth += c.Width;
            }

            // if we have the slider we need to handle this by creating a larger gap
            if (useSliderGap)
            {
                totalWidth += this.SliderGap;
            }

            // Spread the spare width evenly over the Count-1 gaps, e.g. Width 500, three liveries
            // of 100 and SliderGap 20 gives (500-320)/2 = 90. Integer division drops the
            // remainder, so the right edge can be a few pixels short.
            int liveryGap = (this.Width - totalWidth) / (this.Controls.Count - 1);
            // The first livery keeps its location and only the others move. Row Y is taken from
            // the first livery.
            l = new Point(this.Controls[0].Width + liveryGap, this.Controls[0].Location.Y);
            for (int i = 1; i < this.Controls.Count; i++)
            {
                this.Controls[i].Location = l;
                l.X += this.Controls[i].Width + liveryGap;
            }
        }

        /// <summary>
        /// Adds a livery to this row, provided it can fix and does not take more height
        /// than the current height.
        /// If it does not fit returns false
        /// </summary>
        /// <param name="livery"></param>
        public bool AddLivery(LiveryHolder livery)
        {
            int currentWidth = 0;
            int maxHeight = 0;
            int firstLiveryXPos = 0;

            foreach (Control c in this.Controls)
            {
                // Each existing livery counts with one minimum gap. The check below adds one more
                // gap plus the new width, e.g. two of 100 with gap 10 gives 220+10+100 = 330,
                // which must not exceed Width.
                currentWidth += this.MinLiveryGap + c.Width;

                firstLiveryXPos += c.Width;

                // Check the maximum height
                if (maxHeight < c.Height)
                {
                    maxHeight = c.Height;
                }
            }

            // If this does not fit, then arange the liveries and return false
            if ((currentWidth + this.MinLiveryGap + livery.Width) > this.Width)
            {
                // A rejected livery means the row is full, so spread it over the full width
                // without the slider gap.
                this.ArrangeLiveries(false);
                return false;
            }

            if (maxHeight < livery.Height)
            {
                maxHeight = livery.Height;
            }


            // Height only grows here, leaving LiveryHeightGap below the tallest livery.
            if (this.Height < maxHeight + this.LiveryHeightGap)
            {
                this.Height = maxHeight + LiveryHeightGap;
            }

            // Packs the new livery at minimum gaps after the rest. An empty row puts it at X 0.
            firstLiveryXPos += MinLiveryGap * this.Controls.Count;

            this.Controls.Add(livery);

            livery.Location = new Point(firstLiveryXPos, 0);

            return true;
        }

        /// <summary>
        /// If there is no space to fill the rest of the height then
        /// we cut the rest.
        /// 
        /// This is anyway not optimal because there will be a slider which will make
        /// this ugly however without this it would also look ugly.
        /// </summary>
        public void CutHeightGap()
        {
            int maxHeight = 0;
            foreach (Control c in this.Controls)
            {
                if (maxHeight < c.Height)
                {
                    maxHeight = c.Height;
                }
            }

            // Drops the LiveryHeightGap. An empty row gets height 0.
            this.Height = maxHeight;
        }
    }
}
