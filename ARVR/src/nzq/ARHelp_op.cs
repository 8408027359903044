namespace nzq
{
    /// <summary>
    /// 帮助面板（经 test_global.InvokeStatic 调用）
    /// </summary>
    public class ARHelp_op
    {
        /// <summary>
        /// 隐藏帮助面板
        /// </summary>
        public static void inactive()
        {
            ARHelpUI.Instance.gameObject.SetActive(false);
        }
    }
}
