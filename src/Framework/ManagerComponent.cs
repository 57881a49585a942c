/*
 * Common base type for the components that AppSystem adds and finds.
 */
namespace Framework
{
    public abstract class ManagerComponent : ManagerAccessBehaviour
    {

    }
}
