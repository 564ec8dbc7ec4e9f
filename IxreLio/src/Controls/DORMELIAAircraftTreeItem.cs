/*
 * Represents one aircraft as a tree item labelled with its public name. A click first lets the
 * owning family item deselect sibling aircraft, then raises OnClicked with this item.
 */
using Commands;

namespace IxreLio.Controls {
	public class DORMELIAAircraftTreeItem : DORMELIATreeItem {
		public delegate void _OnClicked(DORMELIAAircraftTreeItem item);
		public event _OnClicked OnClicked = (a) => {};

		public Aircraft Aircraft { get; private set; }
		public DORMELIAFamilyTreeItem Family { get; set; }

		public DORMELIAAircraftTreeItem(Aircraft aircraft) : base(aircraft.PublicNameNoDORMELIA) {
			Aircraft = aircraft;
		}

		protected override void Clicked() {
			// Family stays null until a family item's Add links this item, so clicks before that
			// only raise OnClicked.
			Family?.OnAircraftClicked(this);
			OnClicked.Invoke(this);
		}

		public override int ID() {
			return Aircraft.ID;
		}
	}
}
