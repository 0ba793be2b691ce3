// The data rules the jobs rest on: the language table, NodeInfo definitions from data.csv, and
// quiz answers kept in saved.q.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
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
		LoadTable("Key|English|Italian\nHello|Hello|Ciao\nShort|Only English\n\nHello|Hello|Salve\n");
		Assert.True(LanguageDictionary.isReady);
		Assert.Equal(new[] { "English", "Italian" }, LanguageDictionary.allLanguages);

		LanguageDictionary.currentLanguage = "Italian";
		Assert.Equal("Salve", LanguageDictionary.GetText("Hello"));
		Assert.Null(LanguageDictionary.GetText("Short"));
		Assert.Null(LanguageDictionary.GetText("Missing"));
		Assert.Null(LanguageDictionary.GetText("Hello", "Klingon"));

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
		Assert.Equal("Ant", stale.category);

		var staleSub = new NodeInfo { category = "Ant", subCategory = "Jaws", intSub = 2 };
		Assert.StartsWith("Strong jaws", staleSub.definition);
		Assert.Equal("Mandibles", staleSub.subCategory);

		var unset = new NodeInfo { category = "OldName", subCategory = "Legs" };
		Assert.Equal(string.Empty, unset.definition);
		Assert.Equal("none", unset.category);
	}

	static DTQuestions Questions()
	{
		DTQuestions q = null;
		Engine.Build(() =>
		{
			var go = new GameObject("DTQuestions");
			new GameObject("Content").transform.parent = go.transform;
			q = go.AddComponent<DTQuestions>();
			q.winPanel = new GameObject("Win").AddComponent<UIPanel>();
			q.hintPanel = new GameObject("Hint");
			q.questionLabel = new GameObject("Question").AddComponent<UILabel>();
			var answers = new List<DTAnswer>();
			for (int i = 0; i < 4; i++)
			{
				var a = new GameObject("Answer" + i);
				new GameObject("Label").AddComponent<UILabel>().transform.parent = a.transform;
				answers.Add(a.AddComponent<DTAnswer>());
				answers[i].done = new GameObject("Done");
			}
			q.answers = answers.ToArray();
		});
		return q;
	}

	[Fact]
	public void AnswersAreSavedAndLoadedFromSavedQ()
	{
		new TestGame(start: false);
		Questions();
		Assert.False(DTQuestions.IsUnlocked("Grasshopper", 1));
		DTQuestions.SetQuestion("Grasshopper", 1);
		DTQuestions.SelectGoodAnswer();
		Assert.True(DTQuestions.IsUnlocked("Grasshopper", 1));
		Assert.True(File.Exists(DTQuestions.SAVED_QUESTIONS_PATH));

		// a new run reads saved.q back
		DTQuestions.answeredQuestions = null;
		Questions();
		Assert.True(DTQuestions.IsUnlocked("Grasshopper", 1));
		Assert.False(DTQuestions.IsUnlocked("Grasshopper", 0));
	}
}
