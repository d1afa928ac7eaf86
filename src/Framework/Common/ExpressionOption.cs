/*
 * Chooses equality or inequality for CommonExtensions.Where; any value but NotEqual means Equal.
 */
namespace GALREVAN.Framework.Common
{
    public enum ExpressionOption
    {
        Equal,
        NotEqual
    }
}
