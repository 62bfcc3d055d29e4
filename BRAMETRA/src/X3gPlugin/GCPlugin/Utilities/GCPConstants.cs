/*
 * Enumerations: a renderer module, and the MAN/OBX project types that select journal paths.
 */
namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public enum PELNEZAModule
    {
        Renderer_OSPRay
    }

    public enum PRJType
    {
        MAN,
        OBX
    }
}
