// The data rules the jobs rest on: the language table and NodeInfo definitions from data.csv.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Builds a LanguageDictionary whose default text is the given pipe-separated table, with an
	/// empty variant texture list, then lets two frames pass before any assertion reads the result.
	/// </summary>
	static void LoadTable(string text)
	{
		Engine.Build(() =>
		{
			LanguageDictionary ld = new GameObject("dict").AddComponent<LanguageDictionary>();
			ld.defaultText = new TextAsset(text);
			ld.variantTextures = new List<Texture2D>();
		});
		Engine.RunFrame();
		Engine.RunFrame();
	}

	[Fact]
	public void LanguageTableRules()
	{
		new TestGame(start: false);
		// The header row names the languages; the Short row has no Italian cell, a blank line sits
		// in the middle, and a second Hello row comes after the first.
		LoadTable("Key|English|Italian\nHello|Hello|Ciao\nShort|Only English\n\nHello|Hello|Salve\n");
		Assert.True(LanguageDictionary.isReady);
		Assert.Equal(new[] { "English", "Italian" }, LanguageDictionary.allLanguages);

		LanguageDictionary.currentLanguage = "Italian";
		// The later Hello row wins over the earlier one.
		Assert.Equal("Salve", LanguageDictionary.GetText("Hello"));
		Assert.Null(LanguageDictionary.GetText("Short"));
		Assert.Null(LanguageDictionary.GetText("Missing"));
		Assert.Null(LanguageDictionary.GetText("Hello", "Klingon"));

		// An unlisted language is not kept: the setter falls back to English, and the Short row's
		// English cell is then returned.
		LanguageDictionary.currentLanguage = "French";
		Assert.Equal("English", LanguageDictionary.currentLanguage);
		Assert.Equal("Only English", LanguageDictionary.GetText("Short"));
	}

	[Fact]
	public void NodeInfoDefinitionsAndStaleCategoryRepair()
	{
		new TestGame(start: false);
		var legs = new NodeInfo { category = "Grasshopper", subCategory = "Legs" };
		Assert.StartsWith("Strong back legs", legs.definition);

		var continued = new NodeInfo { category = "Ant", subCategory = "Mandibles" };
		Assert.StartsWith("Strong jaws", continued.definition);

		// a renamed category is found again by its index (1 = first category, 0 = none)
		var stale = new NodeInfo { category = "OldName", subCategory = "Antennae", intCat = 2, intSub = 1 };
		Assert.StartsWith("Ants smell", stale.definition);
		// Finding the category by its index also writes the current name back into the NodeInfo.
		Assert.Equal("Ant", stale.category);

		// Only the subcategory is stale here: Jaws is unknown under Ant, so intSub 2 picks
		// Mandibles and renames it.
		var staleSub = new NodeInfo { category = "Ant", subCategory = "Jaws", intSub = 2 };
		Assert.StartsWith("Strong jaws", staleSub.definition);
		Assert.Equal("Mandibles", staleSub.subCategory);

		// With intCat left at 0, an unknown category resolves to none and the definition is empty.
		var unset = new NodeInfo { category = "OldName", subCategory = "Legs" };
		Assert.Equal(string.Empty, unset.definition);
		Assert.Equal("none", unset.category);
	}
}
