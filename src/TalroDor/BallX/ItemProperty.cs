using System;

namespace TalroDor.BallX
{
    [System.Serializable]
    public class ItemProperty
    {
        public int cost;
        public ItemEffectProperty[] effectList;

        /// <summary>
        /// Builds a numbered list such as "1.Ball + 2\n2.Speed + 10%", with no newline after the
        /// last entry; an empty effectList gives an empty string.
        /// </summary>
        public string GetDesc()
        {
            var str = string.Empty;
            var count = effectList.Length;
            for (var i = 0; i < count; i++)
            {
                str += (string.Format("{0}.{1}{2}", i + 1, effectList[i].Desc(), i < count - 1 ? "\n" : string.Empty));
            }
            return str;
        }
    }
}
