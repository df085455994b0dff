/*
 * Coin well: each interaction, if the player has enough gold, spends coinsToThrow and adds it to a
 * running total. It gives at most one reward whose coin threshold the total has reached, then may
 * bark and play a drop sound. Reward given flags are not serialized and are rebuilt from the total
 * on load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Well where throw coins into
/// </summary>
public class hc_well : ObjectScript
{
    [System.Serializable]
    public struct WellReward
    {
        public uint        coins;
        public string      item;

        [System.NonSerialized]
        public bool        given;
    }

    public uint coinsToThrow = 1;
    public List<WellReward> rewards;

    public AudioClip dropSound;
    public AudioSource audioSource;

    private uint m_coins;
    private uint m_nextBarkCoins = 1;

    public override void OnInteract()
    {
        if (GameStats.gold >= coinsToThrow)
        {
            GameStats.SpendGold(coinsToThrow);

            m_coins += coinsToThrow;
            ShadowNetwork.SendEventThrottled(ShadowNetwork.EventType.BELIEVER);
            InfobarController.Instance.AddInfobarText(m_object, string.Format("-{0} {1}", coinsToThrow, GFLanguageManager.GetText(2186)), GuiInfoBarText.TextType.Gold);
            // Only the first ungiven reward in list order spawns per throw. With thresholds 5 and
            // 10 and 20 coins per throw, the first throw gives one item and the second throw gives
            // the other.
            for (int i = 0; i < rewards.Count; i++)
            {
                WellReward reward = rewards[i];
                if (m_coins >= reward.coins && !reward.given)
                {
                    reward.given = true;
                    // WellReward is a struct, so the modified copy must be written back for the
                    // given flag to stick.
                    rewards[i] = reward;
                    Script.spawn.spawnItem( reward.item, 1, transform.position + new Vector3(0, 2, 0), true, string.Empty, IItem.DropRarity.COMMON, Vector3.zero);
                    break;
                }
            }

            if (m_coins >= m_nextBarkCoins)
            {
                // The first throw always barks because the threshold starts at 1; the next bark
                // needs 15 to 29 more coins.
                m_nextBarkCoins = m_coins + (uint)Random.Range(15, 30);
                Script.showBark(m_object, 15408, 2.0f, false, false, VoiceoverManager.Priority.Low);
            }

            if (audioSource != null && !audioSource.isPlaying)
            {
                audioSource.clip = dropSound;
                audioSource.Play();
            }
        }
        else
        {
            InfobarController.Instance.AddInfobarText(m_object, GFLanguageManager.GetText(202839), GuiInfoBarText.TextType.Info);
        }
    }
	
	public override void OnHit(float damage) {}
    public override void OnDeath() { }

	public override bool Deserialize(ref SaveList data)
    {
        bool ret = base.Deserialize(ref data);

        // Marks every reward whose threshold the current total meets as given, so loading does not
        // pay them out again.
        for (int i = 0; i < rewards.Count; i++)
        {
            WellReward reward = rewards[i];
            if (m_coins >= reward.coins)
            {
                reward.given = true;
                rewards[i] = reward;
            }
        }

        return ret;
    }
}
