/*
 * Shows Kiri's barks in turn while the player stays inside this trigger. Entering arms m_talking
 * when ch2kiriteleport is 1. Update then counts time outside dialogue and every 6 seconds shows
 * the next bark: from set 2 once the intro has been noticed and ch2kirimoney isn't 2, otherwise
 * from set 1. Leaving the area, disabling or destroying the object stops it.
 */
using UnityEngine;

public class ch2_un_kiritalkbox : Trigger
{
	public void Update()
	{
		if (this.m_talking)
		{
			if (Script.player.isPlayerInArea(base.gameObject.name))
			{
				if (Script.dialogue.isDialogue)
				{
					if (!this.m_kiriIntro && Script.quest.getQuestHelperState("ch2kiriintro") != 1)
					{
						// The timer starts at 4, so the first set 2 bark comes 2 seconds after the
						// dialogue closes.
						this.m_kiriIntro = true;
						this.m_barkTimer = 4f;
						this.m_barkIndex = 0;
					}
				}
				else if (this.m_barkTimer < 6f)
				{
					// While ch2kiribeg is 1, the timer stays frozen.
					if (Script.quest.getQuestHelperState("ch2kiribeg") == 1)
					{
						return;
					}
					this.m_barkTimer += Time.deltaTime;
					if (this.m_barkTimer >= 6f)
					{
						this.m_barkTimer = 0f;
						if (Script.quest.getQuestHelperState("ch2kiriteleport") != 1)
						{
							this.m_talking = false;
						}
						else if (this.m_kiriIntro && Script.quest.getQuestHelperState("ch2kirimoney") != 2)
						{
							ScriptShadows.add_actor_popup("ch2_un_kiri", "#" + this.m_barksSet2[this.m_barkIndex], 2f);
							this.m_barkIndex++;
							// Set 2 plays once: after its fifth bark, talking stops and
							// ch2kirimoney becomes 2, so later visits fall back to set 1.
							if (this.m_barkIndex >= this.m_barksSet2.Length)
							{
								this.m_barkIndex = 0;
								this.m_talking = false;
								Script.quest.setQuestHelperState("ch2kirimoney", 2);
							}
						}
						else
						{
							ScriptShadows.add_actor_popup("ch2_un_kiri", "#" + this.m_barksSet1[this.m_barkIndex], 2f);
							this.m_barkIndex++;
							// Set 1 loops, wrapping the index from 3 back to 0.
							if (this.m_barkIndex >= this.m_barksSet1.Length)
							{
								this.m_barkIndex = 0;
							}
						}
					}
				}
			}
			else
			{
				this.m_talking = false;
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (base.IsPlayerTag(col) && Script.quest.getQuestState("main2_12") < 2 && Script.quest.getQuestState("main4_5") == 1)
		{
			Script.quest.setQuestState("main2_12", 2);
		}
		if (base.IsPlayerTag(col) && !this.m_talking && Script.quest.getQuestHelperState("ch2kiriteleport") == 1)
		{
			this.m_talking = true;
			this.m_barkIndex = 0;
			this.m_barkTimer = 0f;
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
		this.m_talking = false;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_talking = false;
	}

	private bool m_talking;

	private int m_barkIndex;

	private float m_barkTimer;

	private bool m_kiriIntro;

	private const float m_barkCooldown = 6f;

	private int[] m_barksSet1 = new int[] { 6521, 6522, 6523 };

	private int[] m_barksSet2 = new int[] { 6521, 6522, 6523, 6524, 6525 };
}
