/*
 * Declares an empty marker interface that the tests' controller classes, such as SumController,
 * implement.
 */
namespace Miletor.Sticker.Core
{
    public interface IController
    {
    }
}
