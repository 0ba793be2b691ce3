/*
 * Runs the quiz: a static table maps each category name to four QA entries, and static methods let
 * DTLock open a question, DTAnswer report a right or wrong choice, and locks ask whether a
 * question is answered. Awake copies inspector references into static fields, so the static
 * methods work only after an instance has woken, and replays the saved-answers file into
 * answeredQuestions. A correct answer appends the active question to that list and the file,
 * closes the panel and asks DigitalToyUI to animate a crate. Static code requests the win fade
 * through showAWinner, which Update consumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Holds one quiz entry. SetQuestion treats answers[0] as the correct answer and reads answers[0]
/// through answers[3], so each entry needs at least four; an empty string there leaves that button
/// blank and marked done. setOrder keeps the listed order instead of shuffling, which for the
/// true/false entries keeps TRUE and FALSE on a) and b).
/// </summary>
public class QA {
	public string question;
	public string hint;
	public string[] answers;
	public bool setOrder;
}

public class DTQuestions : MonoBehaviour {
	public static DTQuestions i;
	public DTAnswer[] answers;
	public GameObject hintPanel;
	public UILabel questionLabel;
	public UIPanel winPanel;
	
	public AudioClip correctAnswerSound;
	public AudioClip incorrectAnswerSound;
	
	/// <summary>
	/// Static copies of the inspector fields, filled in Awake, so the static methods below can
	/// reach them without an instance.
	/// </summary>
	private static AudioClip correctSound;
	private static AudioClip incorrectSound;
	
	private static DTAnswer[] _answers;
	private static GameObject _hintPanel;
	private static UILabel _questionLabel;
	/// <summary>
	/// First child of this object; shown while a question is open and hidden again by a correct
	/// answer.
	/// </summary>
	private static GameObject content;
	
	/// <summary>
	/// Binary log of answered questions, one record per correct answer: an Int32 character count,
	/// that many characters of the category name, then the Int32 question index. For example,
	/// answering Bee index 1 appends 3, the characters B, e, e, then 1.
	/// </summary>
	public static string SAVED_QUESTIONS_PATH {
		get { return Application.persistentDataPath + "/saved.q"; }
	}

	/// <summary>
	/// Holds QA references from the static table; QA does not override Equals, so Contains matches
	/// by reference, which works because saved records are resolved back to the same table objects.
	/// </summary>
	public static List<QA> answeredQuestions;
	/// <summary>
	/// The open question, or null when none is open; SelectGoodAnswer writes activeCategory and
	/// activeIndex to the file.
	/// </summary>
	private static QA activeQuestion;
	private static string activeCategory;
	private static int activeIndex;
	
	void Awake () {
		i = this;
		if (answeredQuestions == null) {
			answeredQuestions = new List<QA>();
		}
		
		content = transform.GetChild(0).gameObject;
		// The question panel starts hidden until SetQuestion shows it.
		content.SetActive(false);
		
//		Get question answer bits
		winPanel.alpha = 0f;
		_answers = answers;
		_hintPanel = hintPanel;
		_questionLabel = questionLabel;
		correctSound = correctAnswerSound;
		incorrectSound = incorrectAnswerSound;
		
//		Load saved questions
		var fileStream = File.Open(SAVED_QUESTIONS_PATH, FileMode.OpenOrCreate);
		var reader = new BinaryReader(fileStream);
		
		// OpenOrCreate means the first run gets an empty file, so this loop reads nothing;
		// otherwise it reads records in the order they were appended until the stream end,
		// resolving each category and index back to its QA.
		while (fileStream.Position < fileStream.Length) {
			var category = new string(reader.ReadChars(reader.ReadInt32()));
			var questionIndex = reader.ReadInt32();
			// The lookup expects every saved category to be a table key and every index to be in
			// range for it.
			var qa = questions[category][questionIndex];
			answeredQuestions.Add(qa);
		}
		
		reader.Close();
		fileStream.Close();
	}
	
	private void Update() {
		// Any left-button press while the win panel shows sets its alpha to zero.
		if (Input.GetMouseButtonDown(0) && winPanel.alpha > 0) {
			winPanel.alpha = 0;
		}
		// The static flag lets static code such as DTAnswer.OnClick start a coroutine on this
		// instance; clearing it first means each set starts one fade.
		if (showAWinner) {
			showAWinner = false;
			StartCoroutine(TweenWinner());
		}
	}

	public static bool showAWinner;
	
	private bool tweeningWinPanel;
	/// <summary>
	/// Shows the win panel at full alpha, then fades it over three seconds of real time with alpha
	/// = 1 - t³, where t is elapsed time over three; at 1.5 s t is 0.5 and alpha is 0.875, so most
	/// of the fade comes near the end. Real time keeps the fade running when Time.timeScale is
	/// zero, and alpha is set to zero after the loop.
	/// </summary>
	private IEnumerator TweenWinner() {
		winPanel.alpha = 1;
		var st = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - st < 3) {
			var rat = (Time.realtimeSinceStartup - st) / 3;
			winPanel.alpha = 1 - rat * rat * rat;
			yield return null;
		}
		winPanel.alpha = 0;
	}
	
	/// <summary>
	/// Plays the wrong-answer sound and shows the hint panel; the question stays open, so another
	/// answer can still be picked.
	/// </summary>
	public static void SelectBadAnswer() {
		NGUITools.PlaySound(incorrectSound);
		_hintPanel.SetActive(true);
	}
	
	/// <summary>
	/// Plays the correct sound, hides the question, records activeQuestion in memory and on disk,
	/// then clears it. The file is opened with Append so earlier records are kept, and
	/// activeCategory and activeIndex come from the last SetQuestion call.
	/// </summary>
	public static void SelectGoodAnswer() {
		NGUITools.PlaySound(correctSound);
		content.SetActive(false);
		answeredQuestions.Add(activeQuestion);
		
		//  Save the answered question
		var fileStream = File.Open(SAVED_QUESTIONS_PATH, FileMode.Append);
		var writer = new BinaryWriter(fileStream);
		
		var categoryChars = activeCategory.ToCharArray();
		writer.Write(categoryChars.Length);
		writer.Write(categoryChars);
		writer.Write(activeIndex);
		writer.Flush();
		
		writer.Close();
		fileStream.Close();
		activeQuestion = null;
		// Unity's bool conversion on DigitalToyUI.i is false when it is null or destroyed, so the
		// crate animation is skipped without a live instance.
		if (DigitalToyUI.i) DigitalToyUI.i.AnimateLastCrate();
	}
	
	/// <summary>
	/// Looks up the QA and reports whether it is in answeredQuestions. A missing category or an
	/// out-of-range index, including a negative one, is caught and leaves qa null, so the result is
	/// then whether the list holds a null entry.
	/// </summary>
	public static bool IsUnlocked(string category, int index) {
		QA qa = null; 
		try {
			qa = questions[category][index];
		}
		catch (System.IndexOutOfRangeException) {}
		catch (KeyNotFoundException) {}
		return answeredQuestions.Contains(qa);
	}
	
	/// <summary>
	/// Opens a question unless the category is missing, the index is past the end, or the question
	/// is already answered; each of those logs and returns without changing the panel.
	/// </summary>
	public static void SetQuestion(string category, int index) {
		if (!questions.ContainsKey(category)) {
			Debug.Log(string.Format("Question Category '{0}' not found.",category));
			return;
		};	
		
		var questionsForCategory = questions[category];
		if (questionsForCategory.Length <= index) {
			Debug.Log(string.Format("Question Category '{0}' index of {1} not found (has {2})", category, index, questionsForCategory.Length));
			return;
		};
		
		activeCategory = category;
		activeIndex = index;
		activeQuestion = questionsForCategory[index];
		
		if (answeredQuestions.Contains(activeQuestion)) {
			Debug.Log(string.Format("Already answered question {0}:{1}", category, index));
			activeQuestion = null;
			return;
		};
		
		content.SetActive(true);
		_questionLabel.text = activeQuestion.question;
		
		//  First answer is always correct, remove from list
		List<string> remainingAnswers = new List<string>();
		
		for (var i = 1; i < activeQuestion.answers.Length; i++) {
			remainingAnswers.Add(activeQuestion.answers[i]);
		}
		
		// Answer indexes already placed on a button, so each of the four answers appears exactly
		// once.
		var usedIndexes = new List<int>();
		
		// Fills buttons i = 0 to 3. Random.Range with integers excludes its upper bound, so j is 0
		// to 3; when j was already used, i is stepped back and the same button draws again. With
		// setOrder, j equals i, so button i shows answers[i] and no redraws occur.
		for (var i = 0; i < 4; i++) {
			
			var j = Random.Range(0, 4);
			
			if (activeQuestion.setOrder) {
				j = i;
			}
			
			if (usedIndexes.Contains(j)) {
				i -= 1;
			}
			else {
				usedIndexes.Add(j);
				// Since answers[0] is correct, whichever button receives j = 0 becomes the good
				// one.
				_answers[i].isGood = (j == 0);
				
				// Clears the done marker left from an earlier question before the blank check may
				// set it again.
				_answers[i].done.SetActive(false);
				
				// A blank answer leaves the button with no text and its done object shown; in the
				// true/false entries this covers buttons c and d.
				if (activeQuestion.answers[j] == string.Empty) {
					_answers[i].label.text = string.Empty;
					_answers[i].done.SetActive(true);
				}
				
				else {
				// The letter follows the button position i, not the answer index j, so labels read
				// a) to d) in order after shuffling; if j = 2 lands on button 0, it reads a) plus
				// answers[2].
				switch (i) {
					case 0:
						_answers[i].label.text = "a) ";
						break;
					case 1:
						_answers[i].label.text = "b) ";
						break;
					case 2:
						_answers[i].label.text = "c) ";
						break;
					case 3:
						_answers[i].label.text = "d) ";
						break;
					
				}
				_answers[i].label.text += activeQuestion.answers[j];
				}
			}
		}
	}
	
	/// <summary>
	/// Keys are matched against DigitalToyUI.FocusedToy.name by DTLock, so they must equal those
	/// names exactly. Every category has four entries in the same layout, and the third is a
	/// setOrder true/false entry whose correct answer is listed first and so always appears as a).
	/// </summary>
	private static Dictionary<string, QA[]> questions = new Dictionary<string, QA[]>() {
		{"Grasshopper", new QA[] {
			new QA {
				// Each answers array lists the correct text first; the other three are shuffled
				// with it when the question opens.
				question = "When a grasshopper is picked up, they spit a brown liquid which scientists believe ________.",
				hint = "Scientists believe that this liquid may protect grasshoppers from attacks by insects such as ants.",
				answers = new string[] {
					"Protect from insect attacks",
					"Dissolve their food",
					"Provide a safe sleeping surface",
					"Add extra grip to stick to walls"
				}
			},
			new QA {
				question = "Grasshoppers can leap _______ the length of its own body.",
				hint = "The grasshopper is an amazing insect that can leap 20 times the length of its own body.",
				answers = new string[] {
					"20 times",
					"6 times",
					"10 times",
					"2 times"
				}
			},
			new QA {
				question = "Male grasshoppers 'sing' to attract female mates.",
				hint = "Male grasshoppers sing to attract females or to warn off other males.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Centipede", new QA[] {
			new QA {
				// The Centipede true/false entry lists FALSE first, so FALSE is the correct a)
				// choice there.
				question = "Some tropical species of centipedes can grow up to ______ long!",
				hint = "Most centipedes are 2.5 to 5 cm (1 to 2 in) long, but some tropical species can grow up to 30 cm (12 in).",
				answers = new string[] {
					"12 inches",
					"6 inches",
					"2 inches",
					"8 inches"
				}
			},
			new QA {
				question = "Centipedes eat ________.",
				hint = "The house centipede forages at night for small insects and their larvae.",
				answers = new string[] {
					"Smaller insects",
					"Leaves and other fauna",
					"Soft wood",
					"Nutrients in dirt"
				}
			},
			new QA {
				question = "The legs of a centipede are a solid color.",
				hint = "The legs are long in proportion to the body size and they have alternate light and dark bands running around them.",
				answers = new string[] {
					"FALSE",
					"TRUE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Butterfly", new QA[] {
			new QA {
				question = "There are around ________ known species of butterfly.",
				hint = "There is around 24,000 species of butterflies around the world.",
				answers = new string[] {
					"24,000",
					"150",
					"26,750",
					"4,500"
				}
			},
			new QA {
				question = "Butterflies can only see in 3 colors. These colors are:",
				hint = "Butterflies can only see the colors red, green, and yellow.",
				answers = new string[] {
					"Red, green, and yellow",
					"Red, green, and blue",
					"Black, white, and gray",
					"Butterflies can see all colors that humans can"
				}
			},
			new QA {
				question = "Butterfly wings are made of tiny scales.",
				hint = "Butterfly wings are made of tiny scales that create beautiful colors and striking patterns.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Bee", new QA[] {
			new QA {
				question = "Queen bees can lay up to ________ eggs in their lifetime.",
				hint = "A queen can lay 3,000 eggs in a day, and up to 400,000 eggs in their lifetime.",
				answers = new string[] {
					"400,000",
					"4,000",
					"40,000",
					"4,000,000"
				}
			},
			new QA {
				question = "Honey is made when bees:",
				hint = "Honey is nectar that bees have repeatedly regurgitated and dehydrated.",
				answers = new string[] {
					"Repeatedly regurgitate and dehydrate nectar",
					"Store nectar in honeycomb walls for 2 weeks",
					"Mix the nectar of certain types of flowers",
					"Steal the honey from other bees"
				}
			},
			new QA {
				question = "The energy in one ounce of honey would provide one bee with enough energy to fly around the world.",
				hint = "The energy in one ounce of honey would provide one bee with enough energy to fly around the world.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Ant", new QA[] {
			new QA {
				// As with Centipede, the Ant true/false entry is answered by FALSE on a).
				question = "Ants can lift _______ times their own weight.",
				hint = "An ant can lift 50 times its own weight.",
				answers = new string[] {
					"50",
					"10",
					"100",
					"75"
				}
			},
			new QA {
				question = "Female ants perform which job within the colony?",
				hint = "Female ants can play a variety of different roles in the colony such as a worker, soldier, or a queen.",
				answers = new string[] {
					"All of these jobs",
					"Worker",
					"Soldier",
					"Queen"
				}
			},
			new QA {
				question = "Ants prefer foods and plants that are not sweet.",
				hint = "Ants are very fond of eating sweet foods, seeds, and other insects.",
				answers = new string[] {
					"FALSE",
					"TRUE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Tarantula", new QA[] {
			new QA {
				question = "A tarantula's cocoon usually hatches ______ spiders.",
				hint = "Females will sit and guard a cocoon for six to nine weeks; 500 to 1,000 tarantulas may hatch.",
				answers = new string[] {
					"500 – 1000",
					"10 – 25",
					"6000 – 8000",
					"3 – 5"
				}
			},
			new QA {
				question = "Tarantulas are predators who feast on creatures as large as:",
				hint = "Insects are their main prey, but they also target bigger game including frogs, toads, and mice.",
				answers = new string[] {
					"Mice",
					"Small insects",
					"Larvae",
					"Tarantulas are herbivores"
				}
			},
			new QA {
				question = "Tarantula venom is dangerous to humans",
				hint = "Tarantula venom is weaker than that of a honeybee and, though painful, is virtually harmless to humans.",
				answers = new string[] {
					"FALSE",
					"TRUE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Scorpion", new QA[] {
			new QA {
				question = "Scorpions turn fluorescent under:",
				hint = "Scorpions turn fluorescent under ultraviolet light.",
				answers = new string[] {
					"Ultraviolet lighting",
					"Heat lamps",
					"Flashes of light",
					"Magnification"
				}
			},
			new QA {
				question = "Though they can't see very well, scorpions have ______ eyes.",
				hint = "Despite having 6 to 12 eyes, scorpions do not have good eyesight.",
				answers = new string[] {
					"6 – 12",
					"4",
					"10",
					"8 – 14"
				}
			},
			new QA {
				question = "Female scorpions will carry young scorpions on her back until they are strong enough to become independent.",
				hint = "The female scorpion carries the pale young scorpions on her back for the first few days or weeks, until they are strong enough to become independent.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Dragonfly", new QA[] {
			new QA {
				question = "Dragonflies usually have a lifespan of about ______.",
				hint = "Dragonflies have a very short lifespan that is a month or less.",
				answers = new string[] {
					"1 month",
					"7 days",
					"6 months",
					"12 weeks"
				}
			},
			new QA {
				question = "Dragonflies are carnivores and eat mostly _______.",
				hint = "Dragonflies usually eat mosquitoes, bees, gnats, butterflies, termites, and other bugs.",
				answers = new string[] {
					"Mosquitoes, bees, and other bugs",
					"Meat left over from a larger predator's meal",
					"Fish",
					"Dragonflies are herbivores and only eat water-dwelling fauna."
				}
			},
			new QA {
				question = "Dragonfly legs aren't strong enough for walking on.",
				hint = "The legs of dragonflies are great for capturing their prey. However, they are not strong enough for walking.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Firefly", new QA[] {
			new QA {
				question = "Fireflies produce light with a process called:",
				hint = "Fireflies produce light with a process called bioluminescence.",
				answers = new string[] {
					"Bioluminescence",
					"Biosynthesis",
					"Biocomposition",
					"Biodegradation"
				}
			},
			new QA {
				question = "Female fireflies choose their mate based on the male's:",
				hint = "The female chooses the male based on their flash pattern.",
				answers = new string[] {
					"Flash pattern",
					"Scent",
					"Shell pattern",
					"Dance"
				}
			},
			new QA {
				question = "Fireflies have a lifespan of 8 months.",
				hint = "Fireflies have a lifespan of 2 months.",
				answers = new string[] {
					"FALSE",
					"TRUE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Praying Mantis", new QA[] {
			new QA {
				question = "Praying mantids will eat all of these except:",
				hint = "Praying mantids feed on a variety of insects including moths, crickets, grasshoppers, flies, and even other praying mantids.",
				answers = new string[] {
					"Praying mantids will eat all of these",
					"Moths",
					"Grasshoppers",
					"Other praying mantids"
				}
			},
			new QA {
				question = "Baby praying mantids are called:",
				hint = "Baby praying mantids are called nymphs.",
				answers = new string[] {
					"Nymphs",
					"Larvae",
					"Babies",
					"Hatchlings"
				}
			},
			new QA {
				question = "The strike of the praying mantis is so fast that the human brain cannot even perceive the movement.",
				hint = "The strike of the praying mantis is so fast that the human brain cannot even perceive the movement.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}},
		{"Ladybug", new QA[] {
			new QA {
				question = "The most common American ladybug has ______.",
				hint = "The most common American ladybug has 7 spots.",
				answers = new string[] {
					"7 spots",
					"12 spots",
					"5 spots",
					"9 spots"
				}
			},
			new QA {
				question = "Ladybugs are often not eaten by predators because:",
				hint = "Ladybugs are often not eaten by predators because they will play dead, they produce a foul-smelling odor, and they taste bad.",
				answers = new string[] {
					"All of these",
					"They will play dead",
					"They produce a foul-smelling odor",
					"They taste bad"
				}
			},
			new QA {
				question = "The ladybug's back is actually a case to protect delicate wings.",
				hint = "The ladybug's back is actually a case to protect delicate wings.",
				answers = new string[] {
					"TRUE",
					"FALSE",
					string.Empty,
					string.Empty
				},
				setOrder = true
			},
			new QA {
				question = "Question 4",
				hint = string.Empty,
				answers = new string[] {
					"Answer 1 - Correct",
					"Answer 2",
					"Answer 3",
					"Answer 4"
				}
			}
		}}
	};
}
