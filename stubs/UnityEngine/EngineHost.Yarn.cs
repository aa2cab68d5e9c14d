// Host-only members for the Yarn Spinner stand-in: YarnProgram assets made from Yarn text, as the importer does.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Makes a YarnProgram from Yarn text (`title: Name`, `---`, body, `===` per node); see YarnProgram.Parse.</summary>
        public static global::YarnProgram YarnProgram(string name, string yarnText) => global::YarnProgram.Parse(name, yarnText);
    }
}
