/*
 * Base for drawers that wrap another drawer and adjust its LineRenderer. All state and erasing
 * forward to the inner drawer, and DrawLine runs Decorate after each draw.
 */
namespace Forgotten.UI
{
    using Sirenix.Serialization;
    using UnityEngine;

    public abstract class LineDecorator : ILineDrawer
    {
        [OdinSerialize] private ILineDrawer lineDrawer;

        protected abstract void Decorate(LineRenderer line);

        public Vector3 From => lineDrawer.From;
        public Vector3 To => lineDrawer.To;
        public bool IsDrawn => lineDrawer.IsDrawn;

        public LineRenderer Line => lineDrawer.Line;

        public virtual void DrawLine(Vector3 from, Vector3 to)
        {
            lineDrawer.DrawLine(from, to);
            // Decorate runs after the inner draw so it sees the new positions. Erasing does not
            // decorate.
            Decorate(lineDrawer.Line);
        }

        public void EraseLine()
        {
            lineDrawer.EraseLine();
        }
    }
}
