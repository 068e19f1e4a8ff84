/*
 * Tests VariantColl through IListCpp. It holds values of any type, reports indexes from Add,
 * matches items by type and reference where the test shows it, and keeps an earlier enumerator's
 * items after Clear. Out-of-range indexes throw COMException and leave the list unchanged.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem;
using Xunit;

namespace Melviren.ComponentSystem.Tests
{
    public class VariantCollTests
    {
        [Fact]
        public void ListKeepsItemsOfEveryKind()
        {
            var owner = new List<int> { 7 };
            IListCpp list = new VariantColl();

            // Add returns the index of the new item.
            Assert.Equal(0, list.Add(2.5));
            Assert.Equal(1, list.Add(42));
            Assert.Equal(2, list.Add("text"));
            Assert.Equal(3, list.Add(owner));
            // Inserting at 0 shifts every item up one, so owner moves from 3 to 4.
            list.Insert(0, "first");

            Assert.Equal(5, list.Count);
            Assert.Same(owner, list[4]);
            Assert.Equal(2.5, list[1]);
            Assert.Equal(2, list.IndexOf(42));
            Assert.Equal(3, list.IndexOf("te" + "xt"));
            Assert.Equal(4, list.IndexOf(owner));
            // A boxed 42.0 is not found, because the stored 42 is an int.
            Assert.Equal(-1, list.IndexOf(42.0));
            Assert.True(list.Contains(owner));
            // An equal-content list is not found, so the list item is matched by reference here.
            Assert.False(list.Contains(new List<int> { 7 }));

            list.Remove("first");
            list.Remove("absent");
            list.RemoveAt(0);
            var seen = new List<object>();
            // The enumerator is taken before Clear and still yields the three items left after the
            // two removals.
            IEnumeratorCpp items = list.GetEnumerator();
            list.Clear();
            while (items.MoveNext())
                seen.Add(items.Current);
            Assert.Equal(new object[] { 42, "text", owner }, seen);
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void IndexOutOfRangeIsRefused()
        {
            var list = new VariantColl();
            list.Add("only");

            // Index 1 in a one-item list, index -1 and inserting at 2 all throw, and the count
            // stays 1.
            Assert.Throws<COMException>(() => list[1]);
            Assert.Throws<COMException>(() => list.RemoveAt(-1));
            Assert.Throws<COMException>(() => list.Insert(2, "far"));
            Assert.Equal(1, list.Count);
        }
    }
}
