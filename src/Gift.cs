/*
 * Runs a per-frame state machine that reads prize and present counts from the prize-data
 * singleton, steps a counter through the PRIZE then PRESENT phases one frame per step, then shows
 * a localized dialog with the total and adds it to a capped player value. Callers call Update each
 * frame and poll IsEnd; only Init leaves END.
 */
using UnityEngine;

public class Gift
{
    public enum ePhase
    {
        INIT = 0,
        PRESENT,
        PRIZE,
        MESSAGE,
        MESSAGE_WAIT,
        END,
        MAX
    };

    private ePhase m_Phase;
    private int m_GiftId;                       //プレゼント識別
    private int m_PrizeCount;                   // 賞品数
    private int m_PresentCount;                 // プレゼント数

    public Gift()
    {
        Init();
    }

    public void Init()
    {
        m_Phase = ePhase.INIT;
        m_GiftId = 0;
        m_PrizeCount = 0;
        m_PresentCount = 0;

    }

    /// <summary>
    /// 毎フレームの更新
    /// </summary>
    public void Update()
    {
        switch (m_Phase)
        {
            case ePhase.INIT:
                m_PrizeCount = MonoSingleton<WwwPrizeData>.instance.GetPrizeCount();
                m_PresentCount = MonoSingleton<WwwPrizeData>.instance.GetPresentCount();
                // With nothing to give, this goes straight to END and no dialog appears.
                if (m_PrizeCount + m_PresentCount != 0)
                {
                    m_Phase = ePhase.PRIZE;
                }
                else
                {
                    m_Phase = ePhase.END;
                }
                break;
            case ePhase.PRIZE:
                // The counter advances one per frame, so with 2 prizes it reads 0, 1, 2 and then
                // resets for the next phase.
                if (m_GiftId < m_PrizeCount)
                {
                    m_GiftId++;
                }
                else
                {
                    m_GiftId = 0;

                    m_Phase = ePhase.PRESENT;
                }
                break;
            case ePhase.PRESENT:
                if (m_GiftId < m_PrizeCount)
                {
                    m_GiftId++;
                }
                else
                {
                    m_GiftId = 0;

                    m_Phase = ePhase.MESSAGE;
                }
                break;

            case ePhase.MESSAGE:
                // The total uses the counts read in INIT, so 2 prizes and 1 present give 3.
                int g = m_PrizeCount + m_PresentCount;
                if (g != 0)
                {
                    if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("エナジー" + g + "ゲット！！", 30f);
                    }
                    else
                    {
                        MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("Get " + g + " Energy !", 30f);
                    }
                    int v = PlayerData.GetInstance().Get(46);
                    v += g;
                    // Caps the stored value at 5, so a stored 4 plus 3 gives 7, which is clamped
                    // to 5.
                    if (v >= 5)
                    {
                        v = 5;
                    }
                    PlayerData.GetInstance().Set(46, v);

                    m_Phase = ePhase.MESSAGE_WAIT;
                }
                else
                {
                    m_Phase = ePhase.END;
                }
                break;
            case ePhase.MESSAGE_WAIT:
                // END is reached only after the dialog manager reports that the dialog has closed.
                if (MonoSingleton<Stg2DialogMan>.instance.IsEnd())
                {
                    m_Phase = ePhase.END;
                }
                break;
        }

    }

    /// <summary>
    /// 終了しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsEnd()
    {
        return m_Phase == ePhase.END;
    }
}
