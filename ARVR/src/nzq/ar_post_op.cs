/*
 * Shows the AR publish panel, keeping its single instance in a static field.
 */
using UnityEngine;

namespace nzq
{
    /// <summary>
    /// AR发布面板（经 test_global.InvokeStatic 调用）
    /// </summary>
    public class ar_post_op
    {
        static GameObject panel;

        /// <summary>
        /// 显示发布面板：第一次由 ar_publish 预制体生成，之后重新激活
        /// </summary>
        public static void active()
        {
            // The first call creates the panel from the bundle; later calls reactivate the stored
            // one.
            if (panel == null)
            {
                panel = GetAssetBundle.Instance.GetName("ar_publish");
            }
            else
            {
                panel.SetActive(true);
            }
        }
    }
}
