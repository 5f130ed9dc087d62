/*
 * Connects the game to an Android-side question database through AndroidJavaObject calls, and
 * fills that database from built-in '#'-separated question lists. Each database method looks up
 * the current Unity activity, builds a new Java handler object with the same constructor
 * arguments, and makes one call on it, so no Java object is kept between calls. ReadTextForGame is
 * the main path: it checks the row count for a question type and truth/dare flag, seeds an empty
 * set from GetTruth or GetDares through insertItem2, reads every row back as a DbItem through
 * GetData, and returns the next one in rotation. The rotation position is shared through the
 * static mQuestionsCounter and the QUESTION_COUNT player preference, and the AndroidJavaClass
 * calls need an Android player to run.
 */
using UnityEngine;
using System.Collections;

public class ElnonorDbHandler : MonoBehaviour
{
    public static bool mIsHold;
	// Use this for initialization
	void Start ()
	{
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// Adds one row through the Java "insertItem1" method, passing the activity along with the
    /// text, the truth/dare flag and the question type. ReadTextForGame calls this once for each
    /// non-empty seed line.
    /// </summary>
    public void insertItem2(string aTextToAdd, int aIsTruthOrDare, int aQuestionType)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // Every method here builds its handler with these same four arguments, so they should stay
        // identical across methods.
        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler", activity, string.Empty, null, 1);
        databasehandler_jobj.Call("insertItem1", activity, aTextToAdd, aIsTruthOrDare, aQuestionType);
    }

    /// <summary>
    /// Rewrites the row whose serial number is aSerialNo with new text, flag and type through the
    /// Java "updateRecord" method. It is an overload that takes parameters, separate from the
    /// parameterless per-frame Update above.
    /// </summary>
    public void Update(string aTextToAdd, int aIsTruthOrDare, int aQuestionType, int aSerialNo)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler", activity, string.Empty, null, 1);
        databasehandler_jobj.Call("updateRecord", activity, aTextToAdd, aIsTruthOrDare, aQuestionType, aSerialNo);
    }

    /// <summary>
    /// Returns every row for one question type and truth/dare flag as DbItem objects, using the
    /// same query as ReadTextForGame but without seeding or rotation.
    /// </summary>
    public ArrayList ReadAllData(int aTypeOfQuestions, int aIsTruthOrDare)
    {
        ArrayList listData = new ArrayList();

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);
        
        AndroidJavaObject[] ret = databasehandler_jobj.Call<AndroidJavaObject[]>("ReadData", aTypeOfQuestions, aIsTruthOrDare);

        // Rows are added in the order the Java array returns them, and ReadTextForGame indexes
        // into that same order.
        for (int i = 0; i < ret.Length; i++)
        {
            listData.Add(GetData(ret[i]));
        }

        return listData;
    }

    /// <summary>
    /// Picks the seed list by checking LevelListHandler.mIsTruthOrDare first and
    /// LevelListHandler.mCurrentModeType second. A value of 0 hands off to GetDares, 5 returns one
    /// fixed list whatever the mode, and anything else goes to the mode switch. For example,
    /// mIsTruthOrDare 1 with mode 3 falls to the default list.
    /// </summary>
    private string[] GetTruth()
    {
        if (LevelListHandler.mIsTruthOrDare == 0)
        {
            return GetDares();
        }

        if (LevelListHandler.mIsTruthOrDare == 5)
        {
            string content5 = "Do not let your hearts be troubled. Trust in God; trust also in me.#I am the Way, the Truth, and the Life. No one comes to the Father except through me.#I am the Way, the Truth, and the Life. No one comes to the Father except through me.#With man this is impossible, but with God all things are possible.#Blessed are those who are persecuted because of righteousness, for theirs is the kingdom of heaven.#Jesus saith unto him, I am the way, the truth, and the life: no man cometh unto the Father, but by me.#In the same way, let your light shine before others, that they may see your good deeds and glorify your Father in heaven.#I am fallen, flawed and imperfect. Yet drenched in the grace and mercy that is found in Jesus Christ, there is strength.#Each of us is an innkeeper who decides if there is room for Jesus.#Christianity is about learning to love like Jesus loved and Jesus loved the poor and Jesus loved the broken.#As the father has loved me, so have I loved you.#For those who exalt themselves will be humbled, and those who humble themselves will be exalted.#Jesus looked at them and said, “With man this is impossible, but with God all things are possible.#When he had received the drink, Jesus said, “It is finished.” With that, he bowed his head and gave up his spirit.#Rejection is an opportunity for your selection.#Men will have to give account on the day of judgment for every careless word they have spoken.#Remeber the worth of soul is great in the sight of god.#I am the light of the world ....whoever follows me will have the light of life.#Heaven and Earth will pass away, but my words will not pass away.#Jesus, take my heart. Inspire with it make kindness#";
            // Each list string ends with '#', so Split adds an empty last entry. For example,
            // "a#b#" gives ["a", "b", ""], and callers have to skip empty entries, as
            // ReadTextForGame does.
            return content5.Split('#');
        }

        // Mode 0 and mode 1 each have their own list, and any other mode value uses the default
        // list.
        switch (LevelListHandler.mCurrentModeType)
        {
            case 0:
                string content = "Who do you like most (MOM/DAD)?#who is your best friend in your class?#What is the most annoying thing on Earth for you?#Who do you want to be when you grow up?#Favourite vegetable or fruit.#Favourite game.#Would you rather be a princess or a mermaid?#What is one annoying habit of each person in the room?#Who is your favourite teacher, and why?#What is your favourite color?#What is the most annoying thing that your mom does?#What is the best dish that you mom makes for dinner?#When was the last time you cleaned your room?#Have you ever cheated on a test?#Are you afraid of the dark?#Do you bite your nails?#Have you ever broken something and blamed someone else?#If you could be any celebrity, who would you be and why?#Favourate subject nd why?#Sing your favourate song.#";
                return content.Split('#');
            case 1:
                string content1 = "What is the funniest thing that has happened to your life?#Name a Guy/Girl who you want to date?#Have you tried to flit with someone except your Gf/Bf?#what do you think is the worst dressed person in this room?#What is the stupidest thing you have ever done?#Tell 5 names of your crushes.#If you could change one thing on your body, what would it be?#Who are you jealous of?#Tell me about your first kiss.#How people have you slept with on campus?#Do you believe in love at first sight?#Say 5 bad habits you have?#What is your dream job?#What are you most afraid of?#Whom do you hate the most?#Tell 5 secrets of yours?#What is your favorite place to spend time?#What is the scariest dream you have ever had?#Can you speak a different language?#What is your dream wedding?#";
                return content1.Split('#');
            default:
                string content2 = "Name 10 body parts that your partner likes to kiss.#What is annoying thing in your life partner?#Have you fallen in love with a friend of your partner? Has anyone noticed?#Mention the most annoying experience in some shopping.#What is the meanest thing you have done in your life?#Have you ever thought of cheat on your boyfriend / girlfriend?#What is the worst rumor or gossip you said or repeated and at the end was something wrong?#What was the most disgusting joke ever played with someone?#What’s your wildest fantasy?#What is the most stupid thing you’ve done in front of a crowd?#Who do you think is the worst party dress? What would you recommend?#Which of the people who are in this game, considered to have the best body?#What is the funniest thing that has happened to your life?#Tell 5 names of your crushes.#Tell me about your first kiss.#Do you believe in love at first sight?#Whom do you hate the most?#Have you tried to flit with someone?#Who are you jealous of?#What is your favorite place to spend time with your partner?#";
                return content2.Split('#');
        }
    }

    /// <summary>
    /// Uses the same mode switch as GetTruth, reading LevelListHandler.mCurrentModeType, and is
    /// reached only from GetTruth.
    /// </summary>
    private string[] GetDares()
    {
        switch (LevelListHandler.mCurrentModeType)
        {
            case 0:
                // Several entries follow a "# " with a space. Split does not trim, so those texts
                // are stored with a leading space.
                string content = "Tell those poems that you have learnt in first class.# Act in a poem you like most.#Act like a monkey.#Dance like crazy#Imitate your favorite cartoon character.# Do not blink for a minute.#You have 30 seconds, say the alphabets in backward order.# Do backward counting from 100 to 1# Sing your favourate poem. Do all the motions.# Quack and walk like a duck.#Do the silliest dance that you can think of.# Act like an old lady or an old man.# Do you like mother or father#Do your best Mickey Mouse impression.# Make up a poem aloud.#Touch your nose with your tongue.# Text someone using only your nose.# Make sound of balloon popping#Wear your shoes on your hands for the next 1 minutes.# Make a sound of train for 1 minute#";
                return content.Split('#');
            case 1:
                string content1 = "Sing a song in female/male voice#Dance with no music for 1 min.#Talk in american accent for the next three round.#Attempt to a break dance for 30sec.#Do pushups with you can't do any more, 5 sec and then do one more.#Try to juggle 2 or 3 items of the group choosing.#Imitiate begger for 30 seconds#Pole dance for 1 min. with an imaginary pole.#Make a funny face and keep making it for 1 min. while the game continue.#Act like a dog and fetch a few objects.#Act like a girl/boy how do they makeup.#Prank call someone you know and Propose him/her.#Continuously talk for 30 seconds without stopping.#Draw something on the face in permanent marker.#Exchange a clothing item with the player on your right.#Make a sound of fart#Get someone to tie you down so you can’t move.#Call your crush and say you dont like him/her#Dance wildly to your favorite song.#Bark like a dog.#";
                return content1.Split('#');
            default:
                string content2 = "Act like an old lady or an old man.#Give a massage to a companion for 5 minutes.#Sing and dance like crazy.#Hug the first passing by.#Kiss your partner.#Try to touch nose with your tongue.#Tell about your first crush.#Do a belly dance#Put fingers in your nose#Walk like a Hen#Bark like a dog.#Tell the name to whom you kissed first#Act like a monkey until it is your turn again.#Give a flying kiss#Pull your hairs for 30 seconds#Make a sound of fart#Tell about your worst nightmare#Make a sound of smooch#Show everything that is in your wallet.#Show the most embarrassing/funny photo of yours in your phone#";
                return content2.Split('#');
        }
    }

    /// <summary>
    /// Index of the next row to hand out. ReadTextForGame reloads it from PlayerPrefs on every
    /// call, so the stored value replaces any in-memory change, and one counter serves every type
    /// and flag.
    /// </summary>
    public static int mQuestionsCounter = 0;

    public string ReadTextForGame(int aTypeOfQuestions, int aIsTruthOrDare)
    {
	    // Seeding happens only when the set has no rows at all, so a set with at least one row is
	    // never topped up from the built-in lists.
	    if (GetCount(aTypeOfQuestions, aIsTruthOrDare) == 0)
	    {
		    // GetTruth reads this static instead of taking a parameter, so it must be set before
		    // the call. Its truth/dare choice comes from LevelListHandler.mIsTruthOrDare, which
		    // this method leaves as it is, while the inserted rows are tagged with aIsTruthOrDare.
		    LevelListHandler.mCurrentModeType = aTypeOfQuestions;
			string[] allText = GetTruth();

			for (int i = 0; i < allText.Length; i++)
		    {
			    // Filters out the empty entry that the trailing '#' leaves after Split.
			    if (allText[i].Length > 0)
			    {
				    insertItem2(allText[i], aIsTruthOrDare, aTypeOfQuestions);
			    }
		    }
	    }

        // Restores the position saved by the previous call, or starts at 0 when the preference has
        // never been written.
        mQuestionsCounter = PlayerPrefs.GetInt("QUESTION_COUNT", 0);

        ArrayList listData = new ArrayList();

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);

        AndroidJavaObject[] ret = databasehandler_jobj.Call<AndroidJavaObject[]>("ReadData", aTypeOfQuestions, aIsTruthOrDare);

        for (int i = 0; i < ret.Length; i++)
        {
            listData.Add(GetData(ret[i]));
        }

        // Wraps back to the first row once the counter reaches the row count. With 20 rows and a
        // stored counter of 20, it resets to 0, returns row 0 and stores 1. A counter of 15
        // carried over from another set resets to 0 when the current set has only 10 rows.
        if (mQuestionsCounter >= listData.Count) {
                mQuestionsCounter = 0;
        }

        string aText = ((DbItem)listData[mQuestionsCounter]).mTruthOrDareText;
        mQuestionsCounter++;

        // Saves the advanced position right away, so the rotation carries across scenes and
        // restarts.
        PlayerPrefs.SetInt("QUESTION_COUNT", mQuestionsCounter);
        listData.Clear();

		return aText;
    }

    /// <summary>
    /// Copies four Java getter results into a new DbItem. The Java "GetType" method is called on
    /// the Java object here, so it supplies the question type and not a C# type.
    /// </summary>
    public DbItem GetData(AndroidJavaObject aObject)
    {
        return new DbItem()
        {
            mSerialNo = aObject.Call<int>("GetSerialNo"), 
            mTruthOrDareText = aObject.Call<string>("GetData"),
            mIsTruthOrDare = aObject.Call<int>("IsTruthOrDare"),
            mTypeOfQuestions = aObject.Call<int>("GetType")
        };
    }

    public void ButtonClicked(int aIndex)
    {
        switch (aIndex)
        {
            case 0:
                break;
            case 1:
                    break;
        }
    }

    /// <summary>
    /// Passes the search text to the Java "IsRecordExist" method, and the Java side decides how
    /// matching is done.
    /// </summary>
    public bool isRecordExist(string aItemToSearch)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);

        return databasehandler_jobj.Call<bool>("IsRecordExist", aItemToSearch);
    }

    /// <summary>
    /// Asks the Java side to delete records. Any set this leaves empty is seeded again on the next
    /// ReadTextForGame for that set.
    /// </summary>
    public void deleteAllRecord()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);

        databasehandler_jobj.Call("DeleteAllRecord");
    }

    /// <summary>
    /// Removes a single row by the same serial number that DbItem.mSerialNo holds and that Update
    /// uses.
    /// </summary>
    public void deleteRecord(int aSerialNo)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);

        databasehandler_jobj.Call("DeleteRecord", aSerialNo);
    }

    /// <summary>
    /// Returns the row count for one question type and truth/dare flag. ReadTextForGame relies on a
    /// result of 0 to trigger seeding.
    /// </summary>
    public int GetCount(int aCurrentModeType, int aIsTruthOrDare)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject databasehandler_jobj = new AndroidJavaObject("com.valtano.dbhandler.DatabaseHandler",
            activity, string.Empty, null, 1);

        return databasehandler_jobj.Call<int>("GetCount", aCurrentModeType, aIsTruthOrDare);
    }

    /// <summary>
    /// Static, so it can be called without an instance of this component.
    /// </summary>
    public static void showToast(string aText)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");

        // Wraps the text as a Java String object so it can be passed to makeText as the message
        // argument.
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", aText);

        // A toast is made and shown on the UI thread, since the engine's thread has no looper.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
        {
            // The short duration constant is read from the Toast class at runtime instead of being
            // written as a number.
            AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", activity, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));

            toast.Call("show");
        }));
    }
}
