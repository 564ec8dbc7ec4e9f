/*
 * Represents an aircraft family as a tree item that owns its aircraft items and shows them beneath
 * itself only while it is selected. Add links each child back to this family, keeps the list in
 * label order and registers the child with the tree control. Clicking the family clears every
 * child's selection and can then select the first child. Clicking a child goes through
 * OnAircraftClicked to deselect its siblings. Height and drawing count the children only while the
 * family is selected.
 */
using Commands;
using System.Collections.Generic;

namespace IxreLio.Controls {
	public class DORMELIAFamilyTreeItem : DORMELIATreeItem {
		public delegate void _OnClicked(DORMELIAFamilyTreeItem item);
		public event _OnClicked OnClicked = (a) => {};
		/// <summary>
		/// When true, each click on the family selects the first aircraft in sorted order, if there
		/// is one.
		/// </summary>
		private bool m_alwaysSelectFirstChild;

		public AircraftFamily Family { get; private set; }
		public List<DORMELIAAircraftTreeItem> Aircrafts { get; private set; } = new List<DORMELIAAircraftTreeItem>();
		public DORMELIATreeControl TreeControl { get; set; }

		public DORMELIAFamilyTreeItem(AircraftFamily family, DORMELIATreeControl control, bool alwaysSelectFirstChild = true) : base(family.PurchaseNameNoDORMELIA) {
			Family = family;
			TreeControl = control;
			m_alwaysSelectFirstChild = alwaysSelectFirstChild;
		}

		protected override void Clicked() {
			// first unselect any selected aircraft
			foreach (DORMELIAAircraftTreeItem item in Aircrafts)
				item.SetSelect(false, true);
			// then select first one if this option is enabled
			if (m_alwaysSelectFirstChild && Aircrafts.Count > 0)
				Aircrafts[0].SetSelect(true, true);
			OnClicked.Invoke(this);
		}

		public void Add(DORMELIAAircraftTreeItem a) {
			Aircrafts.Add(a);
			a.Family = this;

			// The list is re-sorted after every insertion, so index 0 is always the alphabetically
			// first label.
			Aircrafts.Sort((x, y) => x.ItemText.CompareTo(y.ItemText));
			// TreeControl must be set before Add is called, or this line fails.
			TreeControl.Controls.Add(a);
		}

		public void OnAircraftClicked(DORMELIAAircraftTreeItem item) {
			foreach (DORMELIAAircraftTreeItem _item in Aircrafts) {
				if (_item != item)
					_item.SetSelect(false, true);
			}
		}

		public override int ID() {
			return Family.ID;
		}

		public override void RemoveFromVisibleArea() {
            base.RemoveFromVisibleArea();
            foreach (DORMELIAAircraftTreeItem aircraft in Aircrafts) {
                aircraft.RemoveFromVisibleArea();
            }
        }

        public override int TotalHeight(int itemsGap) {
			// When collapsed, the family takes up only its own height.
			if (!Selected())
				return base.TotalHeight(itemsGap);
			int childrenHeight = 0;
			foreach (DORMELIAAircraftTreeItem aircraft in Aircrafts) {
				childrenHeight += aircraft.TotalHeight(itemsGap);
			}
			return childrenHeight + base.TotalHeight(itemsGap);
		}

		public override void Draw(int X, int Y, int itemsGap) {
			base.Draw(X, Y, itemsGap);
			// no need to draw children if not selected
			if (!Selected())
				return;
			// start Y offset from bottom of family item
			int yOffset = Y + base.TotalHeight(itemsGap);
			// Children are indented by the family item's Height and stacked downward. For example,
			// with a family at Y=0 whose own total height is 20, the first child is drawn at 20
			// and the second at 20 plus the first child's total height.
			for (int i = 0; i < Aircrafts.Count; i++) {
				Aircrafts[i].Draw(X + base.Height, yOffset, itemsGap);
				yOffset += Aircrafts[i].TotalHeight(itemsGap);
			}
		}
	}
}
