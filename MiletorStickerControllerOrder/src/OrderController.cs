namespace Miletor.Sticker.Controller.Order
{
    using Miletor.Sticker.Core;

    /// <summary>
    /// 订单控制器
    /// </summary>
    public class OrderController : IController
    {
        /// <summary>
        /// 初始化 OrderController 类型的新实例。
        /// </summary>
        public OrderController()
        {
        }
    }
}
