/*
 * A base control for launcher pages that keeps the selected aircraft and offers shared image
 * helpers. SetAircraft stores the aircraft, and GetBackgroundImage reads its name to pick a
 * picture. SetPictureBoxImage loads raw bytes into a PictureBox and logs failures through
 * Launcher.Settings, so Launcher must be set before a failure happens. The constructor is
 * protected, so only derived pages are created.
 */
using IxreLio.Properties;
using Commands;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxreLio.Pages {
	public class LauncherPage : UserControl {
		protected const int _select_tag = -1;
		protected const double _top_bottom_height_rate = 0.4;

		protected int TopHeight {
			// The upper area takes 40% of the height, and the 0.001 nudge keeps floating error
			// from truncating one pixel short; for example, Height 300 gives 120.
			get { return (int)(Height * _top_bottom_height_rate + 0.001); }
		}

		protected Aircraft CurrentAircraft { get; set; }
		public IxreLio Launcher { get; set; }

		protected LauncherPage() {
		}

		/// <summary>
		/// A null aircraft or an unknown name gives the family picture whatever lib is, and 300F
		/// and 400F reuse the 300 and 400 pictures.
		/// </summary>
		protected Bitmap GetBackgroundImage(bool lib) {
			if (CurrentAircraft == null) {
				return Resources.DORMELIA_737_Family;
			}
			else if (CurrentAircraft.Name == "300") {
				if (!lib)
					return Resources.DORMELIA_737_300;
				else
					return Resources.DORMELIA_737_300_lib;
			}
			else if (CurrentAircraft.Name == "400") {
				if (!lib)
					return Resources.DORMELIA_737_400;
				else
					return Resources.DORMELIA_737_400_lib;
			}
			else if (CurrentAircraft.Name == "500") {
				if (!lib)
					return Resources.DORMELIA_737_500;
				else
					return Resources.DORMELIA_737_500_lib;
			}
			else if (CurrentAircraft.Name == "300F") {
				if (!lib)
					return Resources.DORMELIA_737_300;
				else
					return Resources.DORMELIA_737_300_lib;
			}
			else if (CurrentAircraft.Name == "400F") {
				if (!lib)
					return Resources.DORMELIA_737_400;
				else
					return Resources.DORMELIA_737_400_lib;
			}
			else {
				return Resources.DORMELIA_737_Family;
			}
		}

		protected void SetPictureBoxImage(PictureBox pb, byte[] image) {
			try {
				Bitmap bm;
				// A bitmap read from a stream needs it while it lives, so a copy is kept.
				using (var ms = new System.IO.MemoryStream(image))
				using (var source = new Bitmap(ms)) {
					bm = new Bitmap(source);
				}
				pb.Image = bm;
			}
			catch (Exception e) {
				Launcher.Settings.Log("SetPictureBoxImage: Invalid image data, " + e.Message);
			}
		}

		public virtual void SetAircraft(Aircraft a) {
			CurrentAircraft = a;
		}

		protected class CBStringItem : NamedItem<int> {
			/// <summary>
			/// Leaving out the id gives _select_tag, which is -1.
			/// </summary>
			public CBStringItem(string name, int id = _select_tag) :
				base(id, name) {
			}
		}
	}
}
