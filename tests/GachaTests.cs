/*
 * Checks that a Category built from a Haxe array of prize JSON strings or dynamic objects hands
 * out every distinct prize and removes prizes by their text, and that a Chest reads its fields
 * from a dynamic definition. Def builds those definitions from alternating names and values, and
 * Prize reads a category's prize by index. RemoveJsonFromPrizes is reached through
 * __hx_invokeField with its hashed name.
 */
using haxe.lang;
using Xunit;
using zaltanix.gacha;
using HxArray = haxe.root.Array;

namespace ZaltanixTests
{
  public class GachaTests
  {
    /// <summary>
    /// __get returns object, so the element is cast to PrizeCategory to read its json.
    /// </summary>
    static PrizeCategory Prize(Category c, int i) { return (PrizeCategory)c.prizes.__get(i); }

    [Fact]
    public void ACategoryGivesEachOfItsPrizesAtRandomAndRemovesPrizesByTheirJson()
    {
      // The repeated gems entry stays a separate prize, so four strings give length 4.
      var category = new Category(new HxArray(new object[] { "{\"gems\":5}", "{\"coins\":100}", "{\"gems\":5}", "{\"card\":\"soldier\"}" }));
      Assert.Equal(4, category.prizes.length);

      var seen = new System.Collections.Generic.HashSet<string>();
      // 200 draws make it all but certain that each of the three distinct texts turns up; the set
      // folds the repeats.
      for (int i = 0; i < 200; i++) seen.Add(category.GetRandomPrize().json);
      // Ordinal order puts card before coins before gems, so the expected array is already sorted.
      Assert.Equal(new[] { "{\"card\":\"soldier\"}", "{\"coins\":100}", "{\"gems\":5}" }, new System.Collections.Generic.SortedSet<string>(seen, System.StringComparer.Ordinal));

      // Removal matches text, so both gems entries go: 4 prizes become 2, with coins still ahead
      // of card.
      category.__hx_invokeField("RemoveJsonFromPrizes", FieldLookup.hash("RemoveJsonFromPrizes"), new HxArray(new object[] { "{\"gems\":5}" }));
      Assert.Equal(2, category.prizes.length);
      Assert.Equal("{\"coins\":100}", Prize(category, 0).json);
      Assert.Equal("{\"card\":\"soldier\"}", Prize(category, 1).json);

      // Prizes given as objects are told apart by their fields' text.
      var objects = new Category(new HxArray(new object[] { Def("gems", 5.0), Def("card", "soldier") }));
      // An object prize's json is the text of its fields, so removing the first one's text leaves
      // only the card.
      objects.__hx_invokeField("RemoveJsonFromPrizes", FieldLookup.hash("RemoveJsonFromPrizes"), new HxArray(new object[] { Prize(objects, 0).json }));
      Assert.Equal("{ card : soldier }", Prize(objects, 0).json);
      Assert.Equal(1, objects.prizes.length);
    }

    static DynamicObject Def(params object[] namesAndValues)
    {
      // Names sit at even positions and values at odd ones; with an odd count the last name is
      // dropped.
      var hashes = new int[namesAndValues.Length / 2];
      var values = new object[hashes.Length];
      for (int i = 0; i < hashes.Length; i++) { hashes[i] = FieldLookup.hash((string)namesAndValues[2 * i]); values[i] = namesAndValues[2 * i + 1]; }
      return new DynamicObject(hashes, values, new int[0], new double[0]);
    }

    [Fact]
    public void AChestReadsItsDefinitionAndTheOptionalColumns()
    {
      var columns = new HxArray(new object[] { 1, 2 });
      // The definition key force_total_columns comes out as force_qty_columns, holding the same
      // array instance.
      var chest = new Chest(Def("id", "chest_gold", "weight", 30.0, "force_total", 2, "force_total_columns", columns, "prizes", new HxArray(new object[] { "{\"gems\":5}" })));
      Assert.Equal("chest_gold", chest.id);
      Assert.Equal(30, chest.weight);
      Assert.Equal(2, chest.force_total);
      Assert.Same(columns, chest.force_qty_columns);
      Assert.Equal("{\"gems\":5}", ((PrizeChest)chest.prizes.__get(0)).json);
      // The double getter finds weight by its hashed name and gives 30.0.
      Assert.Equal(30.0, chest.__hx_getField_f("weight", FieldLookup.hash("weight"), true, false));

      // Without force_total_columns, force_qty_columns is an empty array rather than null.
      var plain = new Chest(Def("id", "chest_wood", "weight", 70, "force_total", 0, "prizes", new HxArray()));
      Assert.Equal(0, plain.force_qty_columns.length);
      Assert.Equal(0, plain.prizes.length);
    }
  }
}
