using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObteDex {
	public static class PropertyGridExtensions {
		/// <summary>
		/// Enumerates all items of a property grid.
		/// </summary>
		/// <param name="grid">The grid.</param>
		public static IEnumerable<GridItem> EnumerateAllItems(this PropertyGrid grid) {
			// A null grid, or one with no selected item, yields an empty sequence instead of throwing.
			if (grid == null) yield break;
			GridItem root = grid.SelectedGridItem;
			if (root == null) yield break;
			while (root.Parent != null) root = root.Parent;
			foreach (GridItem item in root.EnumerateAllItems()) {
				yield return item;
			}
		}
		/// <summary>
		/// Enumerates all items of a grid item.
		/// </summary>
		/// <param name="item">The item.</param>
		public static IEnumerable<GridItem> EnumerateAllItems(this GridItem item) {
			// Depth-first pre-order: each item comes before its children, recursing through
			// GridItems.
			if (item == null) yield break;
			yield return item;
			foreach (GridItem child in item.GridItems) {
				foreach (GridItem descendant in child.EnumerateAllItems()) {
					yield return descendant;
				}
			}
		}
	
	}
}
