namespace Gui.Scroll
{
    /// <summary>
    /// Repeat timer for held navigation: the first repeat waits FIRST_TRESHOLD, later ones
    /// NEXT_TRESHOLD, each divided by its multiplier.
    /// </summary>
    public class ScrollTimer : UnityEngine.MonoBehaviour // Time управления скроллом
    {
        public enum ScrollThreshold
        {
            FirstThreshold,
            NextThreshold
        }

        private const float FIRST_TRESHOLD = 0.3f;
        private const float NEXT_TRESHOLD = 0.05f;
        private float m_timer;
        private float m_blockedTimer;
        private bool m_wasNext;
        private bool m_wasRequest;
        [UnityEngine.SerializeField]
        private float m_firstSpeedMultiplier = 1f;
        [UnityEngine.SerializeField]
        private float m_nextSpeedMultiplier = 1f;
        private int m_lastDirValue = -1;

        public ScrollTimer()
        {
            Reset();
        }

        /// <summary>
        /// Must run every frame after the frame's NextSelect calls: a frame without a request
        /// resets the repeat back to the long first delay.
        /// </summary>
        public void Update()
        {
            if (m_timer > 0f)
                m_timer -= UnityEngine.Time.unscaledDeltaTime;
            if (m_blockedTimer > 0f)
                m_blockedTimer -= UnityEngine.Time.unscaledDeltaTime;

            // Значит простой был →> происходит сброс.
            if (!m_wasRequest)
            {
                m_wasNext = false;
                m_lastDirValue = -1;
            }
            m_wasRequest = false;
        }

        /// <summary>
        /// Возвращает true, если таймер истек,  со времени последнего запроса.
        /// </summary>
        /// <param name="dirValue"> Для разделения запросов прокрутки вверх и вниз. </param>
        public bool NextSelect(int dirValue = -1)
        {
            // A change of direction restarts the timer, so reversing fires immediately instead of
            // waiting out the old delay.
            if (m_lastDirValue != dirValue)
            {
                Reset();
                m_lastDirValue = dirValue;
            }

            m_wasRequest = true;
            // While blocked, the request still counts as a repeat, so once unblocked the short
            // delay applies.
            if (m_blockedTimer > 0f)
            {
                m_wasNext = true;
                return false; // Таймер блокирован
            }

            if (m_timer <= 0f)
            {
                // Returns true now and arms the next wait: e.g. 0.3 s at multiplier 1 first, then
                // 0.05 s, i.e. about 20 steps per second while held.
                m_timer = m_wasNext ? NEXT_TRESHOLD / m_nextSpeedMultiplier : FIRST_TRESHOLD / m_firstSpeedMultiplier; // Устанавливподнимается флаг начала прокрутки, который будет сброшен при отсутсвии запросов
                m_wasNext = true;

                return true; // Выбираем следующий пункт
            }

            return false; // Таймер еще не истек
        }

        /// <summary>
        /// m_blockedTimer is kept, so a delay set by MakeDelay survives a reset or a direction
        /// change.
        /// </summary>
        public void Reset()
        {
            m_wasNext = false;
            m_wasRequest = false;
            m_timer = 0f;
        }

        /// <summary>
        /// Добавляет задержку перед следующем вызовом.
        /// </summary>
        public void MakeDelay(ScrollThreshold scrollThreshold)
        {
            var delay = 0f;

            switch (scrollThreshold)
            {
                case ScrollThreshold.FirstThreshold:
                    delay = FIRST_TRESHOLD / m_firstSpeedMultiplier;
                    break;
                case ScrollThreshold.NextThreshold:
                    delay = NEXT_TRESHOLD / m_nextSpeedMultiplier;
                    break;
                default:
                    break;
            }

            MakeDelay(delay);
        }

        /// <summary>
        /// Добавляет задержку перед следующем вызовом.
        /// </summary>
        public void MakeDelay(float delaySec)
        {
            // A delay never shortens an existing block; zero or negative values are ignored.
            if (delaySec <= 0 || delaySec <= m_blockedTimer)
                return;

            m_blockedTimer = delaySec;
        }
    }
}
