/// <summary>
/// Runs a branching conversation with zaar_npc as a chain of static step methods. Each step points
/// the camera at a speaker, shows one text entry with dialogue_init, and registers the next step by
/// method name through dialogue_add_question. Choice01, Choice02 and Choice03 are hubs offering
/// several branches, and most branches end back at Choice02. Quest helper states read and written
/// through Script.quest decide which Choice02 options appear, and each branch's last step moves its
/// flag on to hide itself or unlock others. The Battle and Catacombs chains leave through the
/// Gladiator and Outlands sequences, which fade, teleport and start another dialogue class.
/// </summary>
public class dialogue_zaar_inter_jasker
{
	/// <summary>
	/// Entry step. Across this file the speaker id passed to dialogue_init always matches the
	/// camera target: '#100042' goes with ch1_h_krenze_real, '#100049' with zaar_npc and '#100022'
	/// with follow_player, so changing a step's speaker means changing both lines together.
	/// </summary>
	public static void Start()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4450");
		// '#111' is the single option text used by every linear step. The second argument names
		// the method of this class that runs when the option is picked, so renaming any step
		// method means updating every string that names it, which the compiler cannot check.
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}
	
	public static void Main01()
	{
		// Turns zaar_npc toward ch1_h_krenze_real, the speaker of the previous step, before the
		// camera moves to zaar_npc.
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4451");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}
	
	public static void Main02()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4452");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}
	
	public static void Main03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4453");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}
	
	public static void Main04()
	{
		// Switches zaar_npc from facing ch1_h_krenze_real to facing the player ahead of the first
		// hub.
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4454");
		ScriptShadows.dialogue_add_question("#111", "Choice01");
	}
	
	/// <summary>
	/// First hub, with four options that carry their own text ids instead of '#111'. Home and
	/// DontKnow each set a flag and end at Choice02, Noble also ends at Choice02, while Battle runs
	/// a linear chain into Gladiator and never reaches Choice02.
	/// </summary>
	public static void Choice01() //Choice
	{
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4455");
		
		ScriptShadows.dialogue_add_question("#4456", "Choice01_Home");
		ScriptShadows.dialogue_add_question("#4457", "Choice01_DontKnow");
		// Offered here with no flag check, whereas Choice02 offers the same branch only while
		// ch2sebekanzaar is 1.
		ScriptShadows.dialogue_add_question("#4458", "Choice02_Noble");
		ScriptShadows.dialogue_add_question("#4459", "Choice01_Battle");
	}
	
	//New Path
	public static void Choice01_Home()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4460");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Home02");
	}
	
	public static void Choice01_Home02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4461");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// Setting ch2exile to 2 makes Choice02 list the Choice02_Exile option. Choice02 reads the
		// flag only when it runs after the player picks the option registered above, so writing it
		// after dialogue_add_question still takes effect.
		Script.quest.setQuestHelperState("ch2exile", 2);
	}
	
	//New Path
	public static void Choice01_DontKnow()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4462");
		ScriptShadows.dialogue_add_question("#111", "Choice01_DontKnow02");
	}
	
	public static void Choice01_DontKnow02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4463");
		ScriptShadows.dialogue_add_question("#111", "Choice01_DontKnow03");
	}
	
	public static void Choice01_DontKnow03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4464");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// ch2evasive 2 unlocks Choice02_Hide in Choice02 and, because Choice03 tests for values
		// above 1, later makes Choice03 offer Know01 rather than Know02.
		Script.quest.setQuestHelperState("ch2evasive", 2);
	}
	
	//New Path
	public static void Choice01_Battle()
	{
		// Reached from Choice01 and from the option Choice02 adds on every pass, so this chain is
		// the only way out of the Choice02 loop that needs no quest flag.
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4465");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle02");
	}
	
	public static void Choice01_Battle02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4466");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle03");
	}
	
	public static void Choice01_Battle03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4467");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle04");
	}
	
	public static void Choice01_Battle04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4468");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle05");
	}
	
	public static void Choice01_Battle05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4469");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle06");
	}
	
	public static void Choice01_Battle06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4470");
		ScriptShadows.dialogue_add_question("#111", "Choice01_Battle07");
	}
	
	public static void Choice01_Battle07()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4471");
		// Leaves the conversation: Gladiator ends the dialogue and starts the arena sequence
		// instead of showing another line.
		ScriptShadows.dialogue_add_question("#111", "Gladiator");
	}
	
	/// <summary>
	/// Central hub that most branches return to, rebuilt each time it runs. Each option is tied to
	/// an exact flag value, so an option disappears as soon as its branch moves the flag past that
	/// value.
	/// </summary>
	public static void Choice02() //Choice
	{
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		
		// Each if tests one value, so for rand 1 through 5 exactly one dialogue_init runs; for
		// example rand 3 shows '#4474'. A value outside 1 to 5 would leave this step with no
		// dialogue_init call.
		int rand = ScriptShadows.random(1,5);
		if(rand == 1)
		{
			ScriptShadows.dialogue_init("#100049", "#4472");
		}
		if(rand == 2)
		{
			ScriptShadows.dialogue_init("#100049", "#4473");
		}
		if(rand == 3)
		{
			ScriptShadows.dialogue_init("#100049", "#4474");
		}
		if(rand == 4)
		{
			ScriptShadows.dialogue_init("#100049", "#4475");
		}
		if(rand == 5)
		{
			ScriptShadows.dialogue_init("#100049", "#4476");
		}
		
		//Exile
		if(Script.quest.getQuestHelperState("ch2exile") == 2)
		{
			// Shown only while ch2exile is exactly 2; Choice02_Exile05 raises it to 3, so the
			// option stays until that branch has been played once.
			ScriptShadows.dialogue_add_question("#4477", "Choice02_Exile");
		}
		
		//Evasive
		if(Script.quest.getQuestHelperState("ch2evasive") == 2)
		{
			// ch2evasive 2 comes from Choice01_DontKnow03; Choice02_Hide04 sets it to 3 to retire
			// this option.
			ScriptShadows.dialogue_add_question("#4478", "Choice02_Hide");
		}
		
		//Law of Zaar
		if(Script.quest.getQuestHelperState("ch2lawofzaar") == 1)
		{
			// ch2lawofzaar moves from 1 to 2 to 3. Lawspeaker05, or Thole06 when the value is 1,
			// sets 2, which swaps this option for Choice02_LawZaar; LawZaar10 sets 3, after which
			// neither law option appears.
			ScriptShadows.dialogue_add_question("#4479", "Choice02_Lawspeaker");
		}
		
		if(Script.quest.getQuestHelperState("ch2lawofzaar") == 2)
		{
			ScriptShadows.dialogue_add_question("#4480", "Choice02_LawZaar");
		}
		
		if(Script.quest.getQuestHelperState("ch2thole") == 1)
		{
			// Offered while ch2thole is 1; Choice02_Thole06 sets it to 2, which no check here
			// matches.
			ScriptShadows.dialogue_add_question("#4481", "Choice02_Thole");
		}
		
		//Sebekan
		if(Script.quest.getQuestHelperState("ch2sebekanzaar") == 1)
		{
			// Same target as Choice01's third option but with different text. Choice02_Noble07
			// sets ch2sebekanzaar to 2, replacing this with Choice02_Sebekans, and Sebekans06 sets
			// 3.
			ScriptShadows.dialogue_add_question("#4482", "Choice02_Noble");
		}
		
		if(Script.quest.getQuestHelperState("ch2sebekanzaar") == 2)
		{
			ScriptShadows.dialogue_add_question("#4483", "Choice02_Sebekans");
		}

		//Kiri Captive
		if(Script.quest.getQuestHelperState("ch2kiricaptive") == 2)
		{
			// In this file only Choice02_Sebekans06 writes ch2kiricaptive 2, and
			// Choice02_Release05 sets it to 3.
			ScriptShadows.dialogue_add_question("#4484", "Choice02_Release");
		}
		
		//Jasker Choice
		if(Script.quest.getQuestHelperState("ch2jaskerchoice") == 2)
		{
			// ch2jaskerchoice becomes 2 in Choice02_Release05, so after the Release branch the
			// Catacombs chain can be started straight from Choice02 as well as from Choice03.
			ScriptShadows.dialogue_add_question("#4485", "Choice03_Catacombs");
		}

		// Added unconditionally, so Choice02 always shows at least this option even when no quest
		// flag matches.
		ScriptShadows.dialogue_add_question("#4486", "Choice01_Battle");
	}
	
	//Exile New Path
	public static void Choice02_Exile()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4487");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Exile02");
	}
	
	public static void Choice02_Exile02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4488");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Exile03");
	}
	
	public static void Choice02_Exile03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4489");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Exile04");
	}
	
	public static void Choice02_Exile04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4490");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Exile05");
	}
	
	public static void Choice02_Exile05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4491");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// Raising ch2exile to 3 removes the Exile option from the Choice02 this step returns to,
		// so the branch cannot be replayed.
		Script.quest.setQuestHelperState("ch2exile", 3);
	}
	
	//Hide New Path
	public static void Choice02_Hide()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4492");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Hide02");
	}
	
	public static void Choice02_Hide02()
	{
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4493");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Hide03");
	}
	
	public static void Choice02_Hide03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4494");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Hide04");
	}
	
	public static void Choice02_Hide04()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4495");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// 3 still passes Choice03's greater-than-1 test, so Choice03 keeps offering Know01 after
		// this branch.
		Script.quest.setQuestHelperState("ch2evasive", 3);
	}

	//New Path
	public static void Choice02_Lawspeaker()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4496");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Lawspeaker02");
	}
	
	public static void Choice02_Lawspeaker02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4497");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Lawspeaker03");
	}
	
	public static void Choice02_Lawspeaker03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4498");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Lawspeaker04");
	}
	
	public static void Choice02_Lawspeaker04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4499");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Lawspeaker05");
	}
	
	public static void Choice02_Lawspeaker05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4500");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// Moves ch2lawofzaar to 2 whatever its previous value, replacing the Lawspeaker option in
		// Choice02 with the LawZaar one.
		Script.quest.setQuestHelperState("ch2lawofzaar", 2);
	}
	
	//New Path
	public static void Choice02_LawZaar()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4501");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar02");
	}
	
	public static void Choice02_LawZaar02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4502");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar03");
	}
	
	public static void Choice02_LawZaar03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4503");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar04");
	}
	
	public static void Choice02_LawZaar04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4504");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar05");
	}
	
	public static void Choice02_LawZaar05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4505");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar06");
	}
	
	public static void Choice02_LawZaar06()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4506");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar07");
	}
	
	public static void Choice02_LawZaar07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4507");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar08");
	}
	
	public static void Choice02_LawZaar08()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4508");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar09");
	}
	
	public static void Choice02_LawZaar09()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4509");
		ScriptShadows.dialogue_add_question("#111", "Choice02_LawZaar10");
	}
	
	public static void Choice02_LawZaar10()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4510");
		ScriptShadows.dialogue_add_question("#111", "Choice02"); 
		
		//KEEP THIS To Set Exile to Over.
		if(Script.quest.getQuestHelperState("ch2exile") == 1)
		{
			// Only a 1 is promoted: a 0 stays 0, so Choice02 still hides the Exile option, and a 2
			// or 3 is not rolled back.
			Script.quest.setQuestHelperState("ch2exile", 2);
		}
		
		// 3 matches neither the ==1 nor the ==2 test in Choice02, so both law options disappear.
		Script.quest.setQuestHelperState("ch2lawofzaar", 3);
	}
	
	//New Path
	public static void Choice02_Thole()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4511");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Thole02");
	}
	
	public static void Choice02_Thole02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4512");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Thole03");
	}
	
	public static void Choice02_Thole03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4513");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Thole04");
	}
	
	public static void Choice02_Thole04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4514");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Thole05");
	}
	
	public static void Choice02_Thole05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4515");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Thole06");
	}
	
	public static void Choice02_Thole06()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4516");
		ScriptShadows.dialogue_add_question("#111", "Choice02"); 
		
		//KEEP THIS To Set Exile to Over.
		if(Script.quest.getQuestHelperState("ch2exile") == 1)
		{
			Script.quest.setQuestHelperState("ch2exile", 2);
		}
		
		if(Script.quest.getQuestHelperState("ch2lawofzaar") == 1)
		{
			// Finishing this branch while ch2lawofzaar is 1 skips the Lawspeaker branch and lets
			// Choice02 offer LawZaar at once; other values are left unchanged.
			Script.quest.setQuestHelperState("ch2lawofzaar", 2);
		}
		
		// ch2thole 2 hides the Thole option in Choice02.
		Script.quest.setQuestHelperState("ch2thole", 2);
	}
	
	//New Path
	public static void Choice02_Noble()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4517");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble02");
	}
	
	public static void Choice02_Noble02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4518");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble03");
	}
	
	public static void Choice02_Noble03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4519");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble04");
	}
	
	public static void Choice02_Noble04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4520");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble05");
	}
	
	public static void Choice02_Noble05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4521");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble06");
	}
	
	public static void Choice02_Noble06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4522");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Noble07");
	}
	
	public static void Choice02_Noble07()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4523");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// ch2sebekanzaar 2 swaps the Noble option in Choice02 for the Sebekans one; ch2sebekan is
		// a separate helper flag set to the same value.
		Script.quest.setQuestHelperState("ch2sebekanzaar", 2);
		Script.quest.setQuestHelperState("ch2sebekan", 2);
	}

	//New Path
	public static void Choice02_Sebekans()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4524");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Sebekans02");
	}
	
	public static void Choice02_Sebekans02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4525");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Sebekans03");
	}
	
	public static void Choice02_Sebekans03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4526");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Sebekans04");
	}
	
	public static void Choice02_Sebekans04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4527");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Sebekans05");
	}
	
	public static void Choice02_Sebekans05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4528");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Sebekans06");
	}
	
	public static void Choice02_Sebekans06()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4529");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
		
		// Sets the quest main1_5C itself through setQuestState, not a helper state. ch2kiricaptive
		// 2 then unlocks the Release option, and ch2sebekanzaar 3 retires the Sebekans option.
		Script.quest.setQuestState("main1_5C", 3);
		Script.quest.setQuestHelperState("ch2kiricaptive", 2);
		Script.quest.setQuestHelperState("ch2sebekanzaar", 3);
	}
	
	//New Path
	public static void Choice02_Release()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4530");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Release02");
	}
	
	public static void Choice02_Release02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4531");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Release03");
	}
	
	public static void Choice02_Release03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4532");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Release04");
	}
	
	public static void Choice02_Release04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4533");
		ScriptShadows.dialogue_add_question("#111", "Choice02_Release05");
	}
	
	public static void Choice02_Release05()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4534");
		// Unlike the other branch ends, this step leads to Choice03 instead of Choice02.
		ScriptShadows.dialogue_add_question("#111", "Choice03");
		
		// ch2jaskerchoice 2 adds the Catacombs option to any later Choice02, and ch2kiricaptive 3
		// removes the Release option.
		Script.quest.setQuestHelperState("ch2jaskerchoice", 2);
		Script.quest.setQuestHelperState("ch2kiricaptive", 3);
	}
	
	/// <summary>
	/// Third hub, reached only from Choice02_Release05. At most one ch2evasive test passes: a value
	/// above 1 gives Know01, exactly 1 gives Know02, and 0 or below gives neither, which leaves
	/// only Soldier and Catacombs.
	/// </summary>
	public static void Choice03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4535");
		
		if(Script.quest.getQuestHelperState("ch2evasive") > 1)
		{
			ScriptShadows.dialogue_add_question("#4536", "Choice03_Know01");
		}
		
		if(Script.quest.getQuestHelperState("ch2evasive") == 1)
		{
			ScriptShadows.dialogue_add_question("#4537", "Choice03_Know02");
		}
		
		ScriptShadows.dialogue_add_question("#4538", "Choice03_Soldier");
		ScriptShadows.dialogue_add_question("#4539", "Choice03_Catacombs");
	}
	
	public static void Choice03_Know01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4540");
		ScriptShadows.dialogue_add_question("#111", "Choice03_KnowEnd01");
	}
	
	/// <summary>
	/// Differs from Choice03_Know01 only in its text; both lead to the same KnowEnd chain.
	/// </summary>
	public static void Choice03_Know02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4541");
		ScriptShadows.dialogue_add_question("#111", "Choice03_KnowEnd01");
	}
	
	public static void Choice03_KnowEnd01()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4542");
		ScriptShadows.dialogue_add_question("#111", "Choice03_KnowEnd02");
	}
	
	public static void Choice03_KnowEnd02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4543");
		ScriptShadows.dialogue_add_question("#111", "Choice03_KnowEnd03");
	}
	
	public static void Choice03_KnowEnd03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4544");
		ScriptShadows.dialogue_add_question("#111", "Choice03_KnowEnd04");
	}
	
	public static void Choice03_KnowEnd04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4545");
		// Returns to Choice02, where the Catacombs option is still offered because ch2jaskerchoice
		// is already 2.
		ScriptShadows.dialogue_add_question("#111", "Choice02");
	}
	
	public static void Choice03_Soldier()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4546");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Soldier02");
	}
	
	public static void Choice03_Soldier02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4547");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Soldier03");
	}
	
	public static void Choice03_Soldier03()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4548");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Soldier04");
	}
	
	public static void Choice03_Soldier04()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4549");
		ScriptShadows.dialogue_add_question("#111", "Choice02");
	}
	
	/// <summary>
	/// Reachable from Choice03 and, once ch2jaskerchoice is 2, from Choice02. The chain runs on to
	/// Outlands and never returns to a hub.
	/// </summary>
	public static void Choice03_Catacombs()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4550");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs02");
	}
	
	public static void Choice03_Catacombs02()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4551");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs03");
	}
	
	public static void Choice03_Catacombs03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4552");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs04");
	}
	
	public static void Choice03_Catacombs04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4553");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs05");
	}
	
	public static void Choice03_Catacombs05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4554");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs06");
	}
	
	public static void Choice03_Catacombs06()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4555");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs07");
	}
	
	public static void Choice03_Catacombs07()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4556");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs08");
	}
	
	public static void Choice03_Catacombs08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4557");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs10");
	}
	
	public static void Choice03_Catacombs10()
	{
		ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4558");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs11");
		
		// Applied as soon as this step is shown, together with ch2betraythole 2. The chain never
		// loops back to a hub, so one conversation reaches this step at most once.
		Script.karma.increaseCruelty();
		//QUEST
		Script.quest.setQuestHelperState("ch2betraythole", 2);
	}

	public static void Choice03_Catacombs11()
	{
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4559");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs12");
	}
	
	public static void Choice03_Catacombs12()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#4560");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs13");
	}
	
	public static void Choice03_Catacombs13()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4561");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs14");
	}
	
	public static void Choice03_Catacombs14()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4562");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs15");
	}
	
	public static void Choice03_Catacombs15()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4563");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs16");
	}
	
	public static void Choice03_Catacombs16()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4564");
		ScriptShadows.dialogue_add_question("#111", "Choice03_Catacombs17");
	}
	
	public static void Choice03_Catacombs17()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4565");
		// Last line of the chain; the option hands control to Outlands, which closes the
		// conversation.
		ScriptShadows.dialogue_add_question("#111", "Outlands");
	}
	
//Scripts
	
	public static void Gladiator()
	{
		// Closes the conversation, runs fade_in(0,1), and blocks input and cutscene skipping while
		// FadeOut teleports the actors.
		Script.dialogue.endDialogue(true);
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
	    ScriptShadows.disable_cutscene_skip();
	
		// wait names the next step by class and method strings, so renaming this class or FadeOut
		// breaks the sequence without a compile error.
		ScriptShadows.wait(2, "dialogue_zaar_inter_jasker", "FadeOut");
	}
	
	public static void FadeOut()
	{
		// Places the player and the three nomad NPCs on the arena markers that
		// dialogue_zaar_startbattle.End later reuses as elite spawn points.
		ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
		ScriptShadows.teleport_to("nomad_npc01", "ch1_nc_arenabox_fight_elite01");
		ScriptShadows.teleport_to("nomad_npc02", "ch1_nc_arenabox_fight_elite02");
		ScriptShadows.teleport_to("nomad_npc03", "ch1_nc_arenabox_fight_elite03");
		
		// Player and zaar_npc face each other, ch1_h_krenze_real faces zaar_npc, and the nomads
		// face the player from their new positions.
		ScriptShadows.player_look_at("zaar_npc");
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.look_at("ch1_h_krenze_real", "zaar_npc");
		
		ScriptShadows.look_at_player("nomad_npc01");
		ScriptShadows.look_at_player("nomad_npc02");
		ScriptShadows.look_at_player("nomad_npc03");
		
	    // Pairs with Gladiator's fade_in; the teleports above happen between the two fades while
	    // controls stay disabled.
	    ScriptShadows.fade_out(0,1);
		
		ScriptShadows.wait(2, "dialogue_zaar_inter_jasker", "Dialogue");
	}
	
	public static void Dialogue()
	{
		// Undoes Gladiator's disable calls before handing over to dialogue_zaar_startbattle.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_startbattle", true);
	}
	
	public static void Outlands()
	{
		// Same end, fade, lock and wait pattern as Gladiator, but the follow-up moves only the
		// player and continues in dialogue_krenze_southgate_selling.
		Script.dialogue.endDialogue(true);
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
	    ScriptShadows.disable_cutscene_skip();
	
		ScriptShadows.wait(2, "dialogue_zaar_inter_jasker", "FadeOutGate");
	}
	
	public static void FadeOutGate()
	{
		ScriptShadows.teleport_player("ch2_box_southgate_player02");
		
	    ScriptShadows.fade_out(0,1);
		
		ScriptShadows.wait(2, "dialogue_zaar_inter_jasker", "FadeOutGate02");
	}
	
	public static void FadeOutGate02()
	{
		// Restores input and cutscene skip that Outlands disabled, before the next conversation
		// starts.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_krenze_southgate_selling", true);
	}
}
