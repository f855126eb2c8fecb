/*
 * Kinds of content container that the layout decision procedure tells apart by @container_type.
 * A resource board container is type 0, as the other copy of ResourceBoardContainerUpdatePending
 * sends it.
 */
namespace quateBex.Common
{
    public enum ContainerType
    {
        ResourceBoard = 0
    }
}
