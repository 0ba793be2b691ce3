/*
 * Backs the options panel: syncs the music toggle, counts and resets saved question records,
 * returns to language selection and builds a support email with device details.
 */
using UnityEngine;
using System.IO;

public class Options : MonoBehaviour
{
	public static bool shadowsEnabled = false;
	
	public UIToggle musicToggle;
	public UILabel questionCountLabel;
	public UILabel versionLabel;
	
	void Awake()
	{
		if(AppMusic.i)
			musicToggle.value = AppMusic.i.musicPlayerPref;
	}

	void OnEnable()
	{
		CountQuestions();
	}

	public void ToggleMusic()
	{
		if(AppMusic.i != null)
		{
			AppMusic.i.ToggleMusic(UIToggle.current.value);
		}
	}
	
	void CountQuestions()
	{
		// OpenOrCreate makes an empty file when none exists, which gives a count of 0.
		FileStream stream = File.Open(DTQuestions.SAVED_QUESTIONS_PATH, FileMode.OpenOrCreate);
		BinaryReader reader = new BinaryReader(stream);
		int count = 0;
		
		// Each record is an Int32 character count, that many characters, then another Int32; two
		// complete records give 2.
		while(stream.Position < stream.Length)
		{
			reader.ReadChars(reader.ReadInt32());
			reader.ReadInt32();
			count++;
		}
		
		reader.Close();
		stream.Close();
		
		// The count replaces "##" in the localized text, preceded by the colour tag [ff0000].
		if(LanguageDictionary.isReady)
			questionCountLabel.text = LanguageDictionary.GetText ("AnswersCount").Replace("##", "[ff0000]" + count);
	}


	public void ResetQuestionCount()
	{
		// Create truncates the file to zero length, so the recount below shows 0.
		File.Create(DTQuestions.SAVED_QUESTIONS_PATH).Close();
		
		//clear the in-memory, too.
		if(DTQuestions.answeredQuestions != null)
			DTQuestions.answeredQuestions.Clear();
		
		CountQuestions();
	}
	
	public void LoadLanguageScene()
	{
		PlayerPrefs.DeleteKey ("lang");
		PreloaderScene.waitForSelection = true;
		Application.LoadLevel(0);
	}
	
	public void SupportEmail()
	{
		string address = "support@toymaker.example";
		string subject = MyEscapeURL("Sea Life App Support: " + versionLabel.text);
		
		string debuggingInfo = "Model:\n" + SystemInfo.deviceModel + "\nType:\n" + SystemInfo.deviceType + "\nOperating System:\n" + SystemInfo.operatingSystem + "\nHas Gyroscope:\n" + SystemInfo.supportsGyroscope + "\nSystem Memory Size:\n" + SystemInfo.systemMemorySize;
		
		string body = MyEscapeURL("Please describe the issues you're having here before sending the email!\n\n\n\n\nDebugging Info\n" + debuggingInfo);
		
		Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
	}
	
	string MyEscapeURL (string url)
	{
		// EscapeURL turns spaces into '+', which a mailto body shows literally, so they become
		// %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
