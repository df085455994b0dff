/*
 * Fills a scroller with journal rows whose holders carry a row height chosen by the row's type.
 * Init must be called before SetQuests or ReplaceQuest; until then every height is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Gui.Scroll;

namespace Gui.Windows
{
    public class QuestsScroller : AScroller
    {
        private float m_chapterHeight;
        private float m_chapterExpandedHeight;
        private float m_questHeight;

        public void Init( float chapterHeight, float chapterExpandedHeight, float questHeight )
        {
            m_chapterHeight = chapterHeight;
            m_chapterExpandedHeight = chapterExpandedHeight;
            m_questHeight = questHeight;
        }

        public void SetQuests( List<JournalQuest> list )
        {
            List<ElementHolder> holders = new List<ElementHolder>();
            foreach (var item in list)
                holders.Add(new ElementHolder(item, GetHeight(item.type) ));

            SetElementHolders(holders);
        }

        public void ReplaceQuest(JournalQuest journalQuest, int index)
        {
            // The height is recomputed from the new type, so replacing a chapter with its expanded
            // form also resizes the row.
            ReplaceElementHolder(index, new ElementHolder(journalQuest, GetHeight(journalQuest.type)));
        }

        /// <summary>
        /// Example after Init(40, 120, 30): QUEST gives 30, CHAPTER and QUEST_TYPE give 40,
        /// CHAPTER_EXPANDED and QUEST_TYPE_EXPANDED give 120. Any other type gives 0.
        /// </summary>
        private float GetHeight(JournalQuest.Type type)
        {
            float height = 0.0f;
            switch (type)
            {
                case JournalQuest.Type.QUEST: height = m_questHeight; break;
                case JournalQuest.Type.CHAPTER:
                case JournalQuest.Type.QUEST_TYPE: height = m_chapterHeight; break;
                case JournalQuest.Type.CHAPTER_EXPANDED:
                case JournalQuest.Type.QUEST_TYPE_EXPANDED: height = m_chapterExpandedHeight; break;
            }
            return height;
        }
    }
}
