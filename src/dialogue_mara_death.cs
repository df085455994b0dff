/*
 * Runs the branching conversation after the Mara fight as a chain of static steps. Each step shows
 * one line through ScriptShadows and registers the next step as the reply to a single answer,
 * either as a delegate or by method name. Many steps choose speaker and text by checking
 * is_learned_player for kalig_meta, then evia_meta, with the Jasker lines as the fallback, and
 * falon_meta swaps single lines. All three opening branches meet at SacrificeTalk01Tremor, and
 * SacrificeTalk12 then chooses one of three endings from quest states and karma. Two endings set a
 * bit in a shared network event and play a video through the shared m_videoPlayer field, which
 * also stops the looping tremors; the third revives the players and changes scene.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public static class dialogue_mara_death
{
	
	/// <summary>
	/// Entry point. The learned flags are checked in a fixed order, so a player with both
	/// kalig_meta and evia_meta gets the Kalig branch, and a player with neither gets the Jasker
	/// branch. Unlike most later steps, it uses dialogue_init plus dialogue_add_question and names
	/// the next step by a string that matches a method in this class, so that string and the method
	/// name have to stay in step.
	/// </summary>
	public static void Start()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init("#100027", "#13600");
            ScriptShadows.dialogue_add_question("#111", "VictoryKalig01");
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init("#100001", "#13607");
            ScriptShadows.dialogue_add_question("#111", "VictoryEvia01");
        }
        else
        {
            ScriptShadows.dialogue_init("#100022", "#13613");
            ScriptShadows.dialogue_add_question("#111", "VictoryJasker01");
        }
	}
	/// <summary>
	/// First step of the Kalig branch. falon_meta only changes which line is shown; both cases
	/// continue to VictoryKalig02, and the chain goes one step per answer up to VictoryKalig05,
	/// which hands over to SacrificeTalk01Tremor.
	/// </summary>
	public static void VictoryKalig01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13601", "#111", VictoryKalig02);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100043", "#13602", "#111", VictoryKalig02);
		}
	}
	public static void VictoryKalig02()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13603", "#111", VictoryKalig03);
	}
	public static void VictoryKalig03()
	{
        ScriptShadows.dialogue_init_add_question("#100027", "#13604", "#111", VictoryKalig04);
    }
	public static void VictoryKalig04()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13605", "#111", VictoryKalig05);
    }
	public static void VictoryKalig05()
	{
        ScriptShadows.dialogue_init_add_question("#100027", "#13606", "#111", SacrificeTalk01Tremor);
    }
	/// <summary>
	/// Evia branch: five fixed lines with no checks after this one, ending at SacrificeTalk01Tremor
	/// like the other two branches.
	/// </summary>
	public static void VictoryEvia01()
	{
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13608", "#111", VictoryEvia02);
	}
	public static void VictoryEvia02()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13609", "#111", VictoryEvia03);
	}
	public static void VictoryEvia03()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13610", "#111", VictoryEvia04);
    }
	public static void VictoryEvia04()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13611", "#111", VictoryEvia05);
    }
	public static void VictoryEvia05()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13612", "#111", SacrificeTalk01Tremor);
    }
	/// <summary>
	/// Jasker branch. The falon_meta check only picks the first line; the chain ends at
	/// VictoryJasker05, which starts the tremor sequence.
	/// </summary>
	public static void VictoryJasker01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("falon_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100058", "#13614", "#111", VictoryJasker02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100057", "#13615", "#111", VictoryJasker02);
        }
	}
	public static void VictoryJasker02()
	{
        ScriptShadows.dialogue_init_add_question("#100022", "#13616", "#111", VictoryJasker03);
	}
	public static void VictoryJasker03()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13617", "#111", VictoryJasker05);
	}
	public static void VictoryJasker04()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13618", "#111", VictoryJasker05);
    }
	public static void VictoryJasker05()
	{
        ScriptShadows.dialogue_init_add_question("#100022", "#13619", "#111", SacrificeTalk01Tremor);
    }
	/// <summary>
	/// Hands off to the Tremors coroutine through Game.DoCoroutine, because a plain static step
	/// cannot wait. The conversation resumes from inside that coroutine, not from a reply
	/// registered here.
	/// </summary>
	public static void SacrificeTalk01Tremor()
	{
		Game.DoCoroutine(Tremors());
	}

	/// <summary>
	/// Hides the dialogue box and waits 0.5 s. It then shakes the camera with values 10 and 2.5,
	/// turns the player and the camera toward the ch6_cmv_crucible actor, and spawns the two
	/// effects from ch6_mara_bossfight.Instance at that actor's position. After 3 s it shows the
	/// box again and calls SacrificeTalk01 directly, so the next line appears without an answer.
	/// </summary>
	public static IEnumerator Tremors()
	{
		Script.dialogue.hideDialogue();
		
		yield return new WaitForSeconds(0.5f);
		
		Script.camera.shake(10, 2.5f);
		Script.actor.playerLookatActor("ch6_cmv_crucible");
		Script.camera.cameraFollowOffset("ch6_cmv_crucible", 15f);
		FX.Spawn(ch6_mara_bossfight.Instance.endDialogueCrucibleFX, Script.actor.getActorPosition("ch6_cmv_crucible"), Quaternion.identity);
		
		FX.Spawn(ch6_mara_bossfight.Instance.endDialogueTremorFX, Script.actor.getActorPosition("ch6_cmv_crucible"), Quaternion.identity);

		yield return new WaitForSeconds(3f);
		ScriptShadows.show_dialogue();
		SacrificeTalk01();
		
		// Started after the dialogue returns, so the background shakes run alongside the rest of
		// the conversation rather than during the scripted tremor above.
		Game.DoCoroutine(_ContinousTremors());
	}

	/// <summary>
	/// Loops until the ending video plays. Each pass shakes lightly (strength 4) for a random time,
	/// then strongly (10 for 2.5 s) with a tremor effect. Example: if Random.Range returns 3.2, one
	/// cycle lasts 3.2 s plus 2.5 s, 5.7 s in all. Its only exits are the two checks on
	/// m_videoPlayer. Because they run before each shake, at most the wait already in progress
	/// finishes after playback starts.
	/// </summary>
	public static IEnumerator _ContinousTremors()
	{
		while (true)
		{
			if (m_videoPlayer != null && m_videoPlayer.isPlaying) { break; }
			
			// The float overload of Unity's Random.Range returns a value from 1 to 9, and the same
			// value sets both the shake length and the wait, so the next check comes right as the
			// light shake ends.
			float dur = Random.Range(1f, 9f);
			Script.camera.shake(4, dur);
			yield return new WaitForSeconds(dur);
			
			if (m_videoPlayer != null && m_videoPlayer.isPlaying) { break; }
			
			Script.camera.shake(10, 2.5f);
			FX.Spawn(ch6_mara_bossfight.Instance.endDialogueTremorFX, Script.actor.getActorPosition("ch6_cmv_crucible"), Quaternion.identity);
			yield return new WaitForSeconds(2.5f);
		}
	}
	
	/// <summary>
	/// First step after the tremor. SacrificeTalk01 to SacrificeTalk11 form one straight line:
	/// SacrificeTalk03 and 08 switch lines on falon_meta, and SacrificeTalk04 and 09 use the same
	/// kalig_meta, evia_meta, fallback order as Start.
	/// </summary>
	public static void SacrificeTalk01()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13620", "#111", SacrificeTalk02);
	}
	public static void SacrificeTalk02()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13621", "#111", SacrificeTalk03);
    }
	public static void SacrificeTalk03()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13623", "#111", SacrificeTalk04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13622", "#111", SacrificeTalk04);
        }
	}
	public static void SacrificeTalk04()
	{
		if(ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100027", "#13624", "#111", SacrificeTalk05);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#13625", "#111", SacrificeTalk05);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#13626", "#111", SacrificeTalk05);
        }
	}
	public static void SacrificeTalk05()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13627", "#111", SacrificeTalk06);
    }
	public static void SacrificeTalk06()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13628", "#111", SacrificeTalk07);
    }
	public static void SacrificeTalk07()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13629", "#111", SacrificeTalk08);
	}
	public static void SacrificeTalk08()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13631", "#111", SacrificeTalk09);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13630", "#111", SacrificeTalk09);
        }
	}
	public static void SacrificeTalk09()
	{
		if(ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100027", "#13632", "#111", SacrificeTalk10);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#13633", "#111", SacrificeTalk10);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#13634", "#111", SacrificeTalk10);
        }
	}
	public static void SacrificeTalk10()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13635", "#111", SacrificeTalk11);
    }
	public static void SacrificeTalk11()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13636", "#111", SacrificeTalk12);
    }
	/// <summary>
	/// Last shared step. It shows its line, then registers exactly one follow-up by name. The
	/// Graabak rescue takes priority whenever ch6graabakwaiting is 2 and ch6graabakdefeated is
	/// anything but 2, whatever the karma. Otherwise EveryoneDies needs both strict comparisons to
	/// hold. Example: cruelty 6 against mercy 4 passes, but greed 3 against charity 3 fails on the
	/// tie, so NobleSacrifice runs.
	/// </summary>
	public static void SacrificeTalk12()
	{
        ScriptShadows.dialogue_init("#100043", "#13637");

        if (Script.quest.getQuestHelperState("ch6graabakwaiting") == 2
			&& Script.quest.getQuestHelperState("ch6graabakdefeated") != 2)
		{
            ScriptShadows.dialogue_add_question("#111", "GraabakRescueArrive");
		}
		else if(Script.karma.getCruelty() > Script.karma.getMercy()
				&& Script.karma.getGreed() > Script.karma.getCharity())
		{
            ScriptShadows.dialogue_add_question("#111", "EveryoneDies01");
        }
		else
		{
            ScriptShadows.dialogue_add_question("#111", "NobleSacrifice01");
        }
	}
	/// <summary>
	/// EveryoneDies01 to 14 form a straight chain. Steps 02 and 03 switch on evia_meta, 07 switches
	/// on karma, and 12 uses the companion order.
	/// </summary>
	public static void EveryoneDies01()
	{
        ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#13659", "#111", EveryoneDies02);
	}
	public static void EveryoneDies02()
	{
		if(ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#13660", "#111", EveryoneDies03);
		}
		else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#13662", "#111", EveryoneDies03);
        }
	}
	public static void EveryoneDies03()
	{
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#13661", "#111", EveryoneDies04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100043", "#13663", "#111", EveryoneDies04);
        }
	}
	public static void EveryoneDies04()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13664", "#111", EveryoneDies05);
    }
	public static void EveryoneDies05()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13665", "#111", EveryoneDies06);
    }
	public static void EveryoneDies06()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13666", "#111", EveryoneDies07);
    }
	/// <summary>
	/// Strict comparison: when cruelty equals greed, the second line is shown.
	/// </summary>
	public static void EveryoneDies07()
	{
		if (Script.karma.getCruelty() > Script.karma.getGreed())
		{
			ScriptShadows.dialogue_init_add_question("#100000", "#13667", "#111", EveryoneDies08);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100000", "#13668", "#111", EveryoneDies08);
        }
	}
	public static void EveryoneDies08()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13669", "#111", EveryoneDies09);
    }
	public static void EveryoneDies09()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13670", "#111", EveryoneDies10);
    }
	public static void EveryoneDies10()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13671", "#111", EveryoneDies11);
    }
	public static void EveryoneDies11()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13672", "#111", EveryoneDies12);
    }
	public static void EveryoneDies12()
	{
		if(ScriptShadows.is_learned_player("kalig_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13673", "#111", EveryoneDies13);
		}
		else if(ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#13674", "#111", EveryoneDies13);
        }
        else
		{
            ScriptShadows.dialogue_init_add_question("#100022", "#13675", "#111", EveryoneDies13);
        }

	}
	public static void EveryoneDies13()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13676", "#111", EveryoneDies14);
    }
	/// <summary>
	/// Like Start and SacrificeTalk12, this names the next step by string. Branch order is
	/// kalig_meta, evia_meta, then Jasker.
	/// </summary>
	public static void EveryoneDies14()
	{
        ScriptShadows.dialogue_init("#100000", "#13677");

        if (ScriptShadows.is_learned_player("kalig_meta"))
		{
			ScriptShadows.dialogue_add_question("#111", "EveryoneDiesKalig01");
		}
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_add_question("#111", "EveryoneDiesEvia01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "EveryoneDiesJasker01");
        }
    }
	/// <summary>
	/// Every step of this branch picks its line from falon_meta. The last step passes "#21001"
	/// instead of "#111" as the answer id and leads to EndEveryoneDies, as the final steps of every
	/// ending branch do.
	/// </summary>
	public static void EveryoneDiesKalig01()
	{
        if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13678", "#111", EveryoneDiesKalig02);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100027", "#13683", "#111", EveryoneDiesKalig02);
        }
	}
	public static void EveryoneDiesKalig02()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13679", "#111", EveryoneDiesKalig03);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100043", "#13684", "#111", EveryoneDiesKalig03);
        }
	}
	public static void EveryoneDiesKalig03()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13680", "#111", EveryoneDiesKalig04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100027", "#13685", "#111", EveryoneDiesKalig04);
        }
	}
	public static void EveryoneDiesKalig04()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13681", "#111", EveryoneDiesKalig05);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100049", "#13638", "#111", EveryoneDiesKalig05);
        }
	}
	public static void EveryoneDiesKalig05()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13682", "#21001", EndEveryoneDies);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100027", "#13686", "#21001", EndEveryoneDies);
        }
	}
	/// <summary>
	/// Evia variant: six fixed lines ending at EndEveryoneDies.
	/// </summary>
	public static void EveryoneDiesEvia01()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13729", "#111", EveryoneDiesEvia02);
    }
	public static void EveryoneDiesEvia02()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13730", "#111", EveryoneDiesEvia03);
    }
	public static void EveryoneDiesEvia03()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13731", "#111", EveryoneDiesEvia04);
    }
	public static void EveryoneDiesEvia04()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13687", "#111", EveryoneDiesEvia05);
    }
	public static void EveryoneDiesEvia05()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13732", "#111", EveryoneDiesEvia06);
    }
	public static void EveryoneDiesEvia06()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13733", "#21001", EndEveryoneDies);
    }
	/// <summary>
	/// Jasker variant: every step switches on falon_meta, and the chain ends at EndEveryoneDies.
	/// </summary>
	public static void EveryoneDiesJasker01()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022", "#13734", "#111", EveryoneDiesJasker02);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100022", "#13739", "#111", EveryoneDiesJasker02);
        }
	}
	public static void EveryoneDiesJasker02()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13735", "#111", EveryoneDiesJasker03);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13740", "#111", EveryoneDiesJasker03);
        }
	}
	public static void EveryoneDiesJasker03()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022", "#13736", "#111", EveryoneDiesJasker04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100022", "#13741", "#111", EveryoneDiesJasker04);
        }
	}
	public static void EveryoneDiesJasker04()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13737", "#111", EveryoneDiesJasker05);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13742", "#111", EveryoneDiesJasker05);
        }
	}
	public static void EveryoneDiesJasker05()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13738", "#21001", EndEveryoneDies);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13743", "#21001", EndEveryoneDies);
        }
	}
	/// <summary>
	/// Points the camera at ch6_cmv_crucible with offset 15 before the first line. NobleSacrifice01
	/// to 06 are fixed lines, and 07 branches by name into the companion-specific endings, using
	/// the same order as Start.
	/// </summary>
	public static void NobleSacrifice01()
	{
		Script.camera.cameraFollowOffset("ch6_cmv_crucible", 15f);
        ScriptShadows.dialogue_init_add_question("#100000", "#13694", "#111", NobleSacrifice02);
    }
	public static void NobleSacrifice02()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13695", "#111", NobleSacrifice03);
    }
	public static void NobleSacrifice03()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13696", "#111", NobleSacrifice04);
    }
	public static void NobleSacrifice04()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13697", "#111", NobleSacrifice05);
    }
	public static void NobleSacrifice05()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13698", "#111", NobleSacrifice06);
    }
	public static void NobleSacrifice06()
	{
        ScriptShadows.dialogue_init_add_question("#100000", "#13699", "#111", NobleSacrifice07);
    }
	public static void NobleSacrifice07()
	{
        ScriptShadows.dialogue_init("#100000", "#13725");

        if (ScriptShadows.is_learned_player("kalig_meta"))
		{
			ScriptShadows.dialogue_add_question("#111", "NobleSacrificeKalig01");
		}
        else if(ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_add_question("#111", "NobleSacrificeEvia01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "NobleSacrificeJasker01");
        }
	}
	public static void NobleSacrificeKalig01()
	{
        ScriptShadows.dialogue_init_add_question("#100027", "#13726", "#111", NobleSacrificeKalig02);
    }
	public static void NobleSacrificeKalig02()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13727", "#111", NobleSacrificeKalig03);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100049", "#13639", "#111", NobleSacrificeKalig03);
        }
	}
	public static void NobleSacrificeKalig03()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13728", "#111", NobleSacrificeKalig04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100027", "#13640", "#111", NobleSacrificeKalig04);
        }
	}
	/// <summary>
	/// With falon_meta this step shows nothing of its own: NobleSacrificeKalig05 is called at once,
	/// so its line takes this step's place in the same answer.
	/// </summary>
	public static void NobleSacrificeKalig04()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			NobleSacrificeKalig05();
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100049", "#13641", "#111", NobleSacrificeKalig05);
        }
	}
	/// <summary>
	/// A ch6blind state of 2 picks one line and any other value picks the other; both continue to
	/// NobleSacrificeKalig06.
	/// </summary>
	public static void NobleSacrificeKalig05()
	{
		if (Script.quest.getQuestHelperState("ch6blind") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100027", "#13642", "#111", NobleSacrificeKalig06);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100027", "#13643", "#111", NobleSacrificeKalig06);
        }
	}
	public static void NobleSacrificeKalig06()
	{
		ScriptShadows.dialogue_init_add_question("#100027", "#13644", "#21001", EndNobleSacrifice);
	}
	public static void NobleSacrificeEvia01()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13645", "#111", NobleSacrificeEvia02);
    }
	public static void NobleSacrificeEvia02()
	{
        ScriptShadows.dialogue_init_add_question("#100049", "#13646", "#111", NobleSacrificeEvia03);
    }
	public static void NobleSacrificeEvia03()
	{
        ScriptShadows.dialogue_init_add_question("#100043", "#13647", "#111", NobleSacrificeEvia04);
    }
	public static void NobleSacrificeEvia04()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13648", "#111", NobleSacrificeEvia05);
    }
	public static void NobleSacrificeEvia05()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13649", "#111", NobleSacrificeEvia06);
    }
	public static void NobleSacrificeEvia06()
	{
        ScriptShadows.dialogue_init_add_question("#100001", "#13650", "#21001", EndNobleSacrifice);
    }
	public static void NobleSacrificeJasker01()
	{
        ScriptShadows.dialogue_init_add_question("#100022", "#13651", "#111", NobleSacrificeJasker02);
    }
	public static void NobleSacrificeJasker02()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022", "#13652", "#111", NobleSacrificeJasker03);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100022", "#13655", "#111", NobleSacrificeJasker03);
        }
	}
	public static void NobleSacrificeJasker03()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#13653", "#111", NobleSacrificeJasker04);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100057", "#13656", "#111", NobleSacrificeJasker04);
        }
	}
	/// <summary>
	/// Without falon_meta this step shows no line and goes straight to NobleSacrificeJasker05,
	/// mirroring NobleSacrificeKalig04 with the condition reversed.
	/// </summary>
	public static void NobleSacrificeJasker04()
	{
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022", "#13654", "#111", NobleSacrificeJasker05);
		}
		else
		{
			NobleSacrificeJasker05();
		}
	}
	public static void NobleSacrificeJasker05()
	{
		ScriptShadows.dialogue_init_add_question("#100022", "#13657", "#111", NobleSacrificeJasker06);
    }
	public static void NobleSacrificeJasker06()
	{
        ScriptShadows.dialogue_init_add_question("#100022", "#13658", "#21001", EndNobleSacrifice);
    }
	/// <summary>
	/// Hides the box before the arrival scene. The conversation resumes from GraabakRescueArriveCo,
	/// not from a registered reply.
	/// </summary>
	public static void GraabakRescueArrive()
	{
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(GraabakRescueArriveCo());
	}
	
	/// <summary>
	/// Moves the camera to graabak_arrive_cam_helper. After 0.5 s it enables ch6_graabak, fades it
	/// in over 0.5 s and fires its arrive trigger. After a further 3 s it shows the box and calls
	/// GraabakRescue01 directly.
	/// </summary>
	public static IEnumerator GraabakRescueArriveCo()
	{
		Script.camera.cameraFollow("graabak_arrive_cam_helper");
		
		yield return new WaitForSeconds(0.5f);
		
		Script.actor.enableActor(true, "ch6_graabak");
		Script.actor.fadeIn("ch6_graabak", 0.5f);
		Script.actor.setTrigger("ch6_graabak", "arrive");

		yield return new WaitForSeconds(3f);
		ScriptShadows.show_dialogue();
		GraabakRescue01();
	}
	
	/// <summary>
	/// Each rescue step calls follow_actor("ch6_graabak") or follow_player to match the speaker id
	/// it shows: "#100059" goes with the actor and "#100000" with the player.
	/// </summary>
	public static void GraabakRescue01()
	{
		ScriptShadows.follow_actor("ch6_graabak");
		ScriptShadows.dialogue_init_add_question("#100059", "#18545", "#111", GraabakRescue02);
    }
	public static void GraabakRescue02()
	{
        ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18546", "#111", GraabakRescue03);
    }
	public static void GraabakRescue03()
	{
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18547", "#111", GraabakRescue04);
    }
	public static void GraabakRescue04()
	{
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18548", "#111", GraabakRescue05);
    }
	public static void GraabakRescue05()
	{
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18549", "#111", GraabakRescue06);
    }
	public static void GraabakRescue06()
	{
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18550", "#111", GraabakRescue07);
    }
	public static void GraabakRescue07()
	{
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100000", "#18551", "#111", GraabakRescue08);
    }
	public static void GraabakRescue08()
	{
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18552", "#111", GraabakRescue09);
    }
	/// <summary>
	/// The players are revived here, before this line and before EndGraabakRescue leaves the scene.
	/// </summary>
	public static void GraabakRescue09()
	{
		ScriptShadows.revive_players(false);
		
		ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#18553", "#111", GraabakRescue10);
    }
	/// <summary>
	/// A ch3amusedgraabak state of 2 chooses one closing line; both choices lead to
	/// EndGraabakRescue.
	/// </summary>
	public static void GraabakRescue10()
	{
		ScriptShadows.follow_actor("ch6_graabak");
		if (Script.quest.getQuestHelperState("ch3amusedgraabak") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18554", "#111", EndGraabakRescue);
		}
		else
		{
            ScriptShadows.dialogue_init_add_question("#100059", "#18555", "#111", EndGraabakRescue);
        }
	}
	/// <summary>
	/// Ends the dialogue, reads the THE_EYE_OF_WORLDS event value and sends it back with bit 2 ORed
	/// in. Because it uses Replace with the old value included, bits already set are kept: a stored
	/// 4 becomes 6. ProcessEndGame then runs, and StartVideo(false) selects travel_6b.
	/// </summary>
	public static void EndEveryoneDies()
	{
		Script.dialogue.endDialogue(true);
		
		int evtValue = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_EYE_OF_WORLDS);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_EYE_OF_WORLDS, NetworkManager.EventValueOp.Replace, evtValue | 2);
		
		ShadowNetwork.ProcessEndGame();
		StartVideo(false);
	}
	
	/// <summary>
	/// Same sequence as EndEveryoneDies, but it ORs in bit 4 and plays travel_6c: a stored 2
	/// becomes 6.
	/// </summary>
	public static void EndNobleSacrifice()
	{
		Script.dialogue.endDialogue(true);
		
		int evtValue = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_EYE_OF_WORLDS);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_EYE_OF_WORLDS, NetworkManager.EventValueOp.Replace, evtValue | 4);
		
		ShadowNetwork.ProcessEndGame();
		StartVideo(true);
	}
	
	/// <summary>
	/// Sets ch6graabakrescue to 2 after closing the dialogue and before ChangeScene leaves this
	/// scene.
	/// </summary>
	public static void EndGraabakRescue()
	{
		Script.dialogue.endDialogue(true);

		Script.quest.setQuestHelperState("ch6graabakrescue", 2);

		Game.Instance.ChangeScene("ch3_roots_dream", "ch3_r_dialoguebox", true, true, string.Empty, false, false);
	}
	
	/// <summary>
	/// Reads a SubtitleVideoPlayer from GuiResources' video instance into m_videoPlayer; once
	/// playing, that field also ends _ContinousTremors. If a player is found, this pauses the
	/// music, turns off reverb zones, switches to the video mixer snapshot, blocks the menu and
	/// player input, and hides the cutscene GUI. It then readies the player and hooks VideoFinish
	/// before PlayVideo starts. If none is found, it goes straight to VideoFinish, so the game
	/// still reaches the main menu.
	/// </summary>
	private static void StartVideo(bool nobleSacrifice)
	{
		// Unity's object truth test is false for a null or destroyed object. In that case the
		// field keeps its previous value.
		if (GuiResources.Instance.videoInstance)
		{
			m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
		}

		if (m_videoPlayer != null)
		{
			MusicPlayer.Pause(0.5f);
			Game.Instance.EnableReverbZones(false);

			AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f);

			GuiMain.Instance.disableMenuOpening = true;
			Game.player.SetIgnoreInput(true);

			GuiMain.Instance.HideGuiCutscene();

			m_videoPlayer.skippable = true;
			m_videoPlayer.gameObject.SetActive(true);
			m_videoPlayer.Initialized();

			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

			// Skipping and finishing take the same route. PlayCreditsVideo clears both listener
			// lists again.
			m_videoPlayer.onSkip.AddListener(VideoFinish);
			m_videoPlayer.onFinish.AddListener(VideoFinish);

			Game.DoCoroutine(PlayVideo(nobleSacrifice));
		}
		else
		{
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
		}
	}

	/// <summary>
	/// Waits 0.7 s in real time, so a changed Time.timeScale does not stretch the delay, then plays
	/// travel_6c for the noble sacrifice and travel_6b otherwise.
	/// </summary>
	public static IEnumerator PlayVideo(bool nobleSacrifice)
	{
		yield return new WaitForSecondsRealtime(0.7f);

		if (nobleSacrifice)
		{
			m_videoPlayer.Play("travel_6c");
		}
		else
		{
			m_videoPlayer.Play("travel_6b");
		}
	}

	/// <summary>
	/// Reached only through VideoFinish. After 0.1 s of real time it clears both listener lists, so
	/// later events on this player no longer call VideoFinish. It then sets
	/// GuiMainMenu.CreditsQueued and finishes through VideoFinishCredits.
	/// </summary>
	public static IEnumerator PlayCreditsVideo()
	{
		yield return new WaitForSecondsRealtime(0.1f);

		if (m_videoPlayer != null)
		{
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveAllListeners();
		}

		GuiMainMenu.CreditsQueued = true;
		VideoFinishCredits();
	}

	/// <summary>
	/// Undoes StartVideo. The player, input, GUI and menu changes are reverted only when
	/// m_videoPlayer is set, while the mixer snapshot, music, audio restore and reverb zones are
	/// reset in every case. It then exits to the main menu and fades in immediately. Setting
	/// m_videoPlayer back to null returns the field to the state it had before StartVideo.
	/// </summary>
	public static void VideoFinishCredits()
	{
		if (m_videoPlayer != null)
		{
			m_videoPlayer.gameObject.SetActive(false);
			Game.player.SetIgnoreInput(false);
			GuiMain.Instance.ShowGuiCutscene();
			GuiMain.Instance.disableMenuOpening = false;

			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer = null;
		}

		AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f);
		MusicPlayer.Resume(0.5f);
		AudioManager.Restore(0.5f);
		Game.Instance.EnableReverbZones(true);

		Game.Instance.ExitToMainMenu();
		GuiFaderController.Instance.FadeInImmediately();
	}

	/// <summary>
	/// Runs the credits path as a coroutine so its real-time delay can elapse.
	/// </summary>
	public static void VideoFinish()
	{
		Game.DoCoroutine(PlayCreditsVideo());
	}

	/// <summary>
	/// Shared by StartVideo, PlayVideo, the credits path and _ContinousTremors, and null outside
	/// the ending video. PlayVideo reads it without a null check; StartVideo starts PlayVideo only
	/// after setting it.
	/// </summary>
	static SubtitleVideoPlayer m_videoPlayer = null;
}
