/*
 * Copies property values from one object onto another of any type.
 */
namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IPropertiesCopier
    {
        void CopyProperties(object source, object target);
    }
}
