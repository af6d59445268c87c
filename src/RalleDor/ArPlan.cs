using UnityEngine;

namespace RalleDor
{
    /// <summary>
    /// Every field is a string; InitModel fills absent values with placeholder text, so none stays
    /// null.
    /// </summary>
    [System.Serializable]
    public class ArPlan
    {
  
        public string id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// mid
        /// </summary>
        public string mid { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string pic { get; set; }

        /// <summary>
        /// 播放标记
        /// </summary>
        public string identi { get; set; }

    }
}
