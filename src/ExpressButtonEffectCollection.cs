/*
 * Groups button effects so that switching one on turns the others off. Each effect receives its
 * list index and EffectActive at Init, and an effect activated with callback makes EffectActive
 * deactivate every other entry. EnableEffect selects an effect by Key instead and skips the
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpressButtonEffectCollection : MonoBehaviour
{
    public List<ExpressButtonEffect> EffectsList = new List<ExpressButtonEffect>();

    Dictionary<string, ExpressButtonEffect> m_effectDic = new Dictionary<string, ExpressButtonEffect>();

    private int m_activeIndex = 0;

    private bool m_bisInit = false;

    private void EffectActive(int index)
    {
        m_activeIndex = index;
        for (int i = 0; i < EffectsList.Count; i++)
        {
            if (i != m_activeIndex)
            {                
                EffectsList[i].SetEffectActive(false, true);
            }
        }
    }

    public void Init()
    {
        if (m_bisInit)
        {
            return;
        }
        m_bisInit = true;

        for(int i = 0; i < EffectsList.Count; i++)
        {
            EffectsList[i].Init(EffectActive, i);
            // Dictionary.Add throws on a null or repeated Key, so every effect needs its own
            // non-null Key.
            m_effectDic.Add(EffectsList[i].Key, EffectsList[i]);
        }
    }

    public void EnableEffect(string key)
    {
        // Before Init the dictionary is empty, so any key returns here with nothing changed.
        if (!m_effectDic.ContainsKey(key))
        {
            return;
        }

        foreach (KeyValuePair<string,ExpressButtonEffect> kv in m_effectDic)
        {
            // Callback false keeps EffectActive from running, so m_activeIndex is not updated
            // here.
            kv.Value.SetEffectActive(kv.Key.Equals(key),false);
        }
    }

}
