// Stand-in for the host program (the furniture planner): the views of the planning and their render styles.
using System.Collections.Generic;

namespace X3g.Plugin
{
    #region Views

    public class ViewManager
    {
        private static readonly IList<IRenderStyle> sRenderStyles = new List<IRenderStyle>
        {
            new RenderStyle("Wireframe", RenderStyleBaseMode.Wireframe),
            new RenderStyle("HiddenLine", RenderStyleBaseMode.HiddenLine),
            new RenderStyle("ToonColored", RenderStyleBaseMode.Toon),
            new RenderStyle("Toon", RenderStyleBaseMode.Toon),
            new RenderStyle("ShadedSimple", RenderStyleBaseMode.Shaded),
            new RenderStyle("ShadedFull", RenderStyleBaseMode.Realistic)
        };

        /// <summary> The active view </summary>
        public PlannerView SelectedView { get; } = new PlannerView();

        /// <summary> Background of the views </summary>
        public Background Background { get; } = new Background();

        /// <summary> Redraws the active view (the stand-in has nothing to draw) </summary>
        public void RenderFrame()
        {
        }

        public IList<IRenderStyle> GetRenderStyles()
        {
            return sRenderStyles;
        }
    }

    /// <summary> A view of the planning with its camera </summary>
    public class PlannerView
    {
        public ICamera Camera { get; } = new CameraEntity();

        /// <summary> Camera of the planning that the view looks through (its settings are taken over) </summary>
        public CameraEntity AssignedCameraEntity
        {
            get { return mAssigned; }
            set
            {
                mAssigned = value;
                Camera.CopyFrom(value);
            }
        }

        private CameraEntity mAssigned;
    }

    public class Background
    {
        public double Fov { get; set; } = 43.6;
    }

    #endregion

    #region Render styles

    public enum RenderStyleBaseMode
    {
        Wireframe,
        HiddenLine,
        Toon,
        Shaded,
        Realistic
    }

    public interface IRenderStyle
    {
        string Name { get; }
        RenderStyleBaseMode BaseMode { get; }
    }

    internal class RenderStyle : IRenderStyle
    {
        public string Name { get; private set; }
        public RenderStyleBaseMode BaseMode { get; private set; }

        public RenderStyle(string pName, RenderStyleBaseMode pBaseMode)
        {
            Name = pName;
            BaseMode = pBaseMode;
        }
    }

    #endregion
}
