/*
 * Contract for a set of named dialogue canvases and the choice of starting canvas.
 */
using System.Collections.Generic;

public interface ICanvasProfile
{
    IEnumerable<Dialogue.DialogueUIBase> Canvasses { get; }
    
    bool StartWithDefault { get; }
    bool TryGetCanvas(string canvasName, out Dialogue.DialogueUIBase canvas);
}
