/*
 * Keeps one DSKModel per output in an ObservableCollection, where each model's OutputIndex matches
 * its slot.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;


namespace Modules2.Replay.WPF
{
    public class Overlays
    {
        private ObservableCollection<DSKModel> m_DSKs;

        public Overlays(int count)
        {
            m_DSKs = new ObservableCollection<DSKModel>();
            for(int i=0;i<count;i++)
                m_DSKs.Add(new DSKModel(i));
        }

        /// <summary>
        /// Linear search by OutputIndex; returns null when no model has that index, e.g. any
        /// negative one.
        /// </summary>
        public DSKModel GetDSKOnOutput(int forOutputIdx)
        {
            foreach (DSKModel dsk in m_DSKs)
                if (dsk.OutputIndex == forOutputIdx)
                    return dsk;
            return null;
        }

        /// <summary>
        /// Out-of-range indices are ignored without error. After the swap, OutputIndex is rewritten
        /// so each model matches its new slot, while each model keeps its InstanceNum.
        /// </summary>
        public void Swap(int outputA, int outputB)
        {
            if (outputA >= 0 && outputA < m_DSKs.Count && outputB >= 0 && outputB < m_DSKs.Count)
            {
                DSKModel a = m_DSKs[outputA];
                m_DSKs[outputA] = m_DSKs[outputB];
                m_DSKs[outputB] = a;

                m_DSKs[outputA].OutputIndex = outputA;
                m_DSKs[outputB].OutputIndex = outputB; 
            }
        }
    }
}
