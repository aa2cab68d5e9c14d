using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;

namespace Forgotten
{
    public static class InputListExtensions
    {
        /// <summary>
        /// Returns the axis from the first input whose check passes for the listener, or null when
        /// none does. The inputs are checked without consuming; the winning input is then read with
        /// the default consume flag, which makes it consumed for the rest of the frame.
        /// </summary>
        public static float? GetAxis(this IEnumerable<InputSo> inputs, object listener) => 
            inputs.FirstOrDefault(i => i.GetAxis(listener, false).HasValue)?.GetAxis(listener);
        
        public static float? GetAxisRaw(this IEnumerable<InputSo> inputs, object listener) => 
            inputs.FirstOrDefault(i => i.GetAxisRaw(listener, false).HasValue)?.GetAxisRaw(listener);

        public static bool? GetButtonUp(this IEnumerable<InputSo> inputs, object listener)
        {
            // Queried with consume false, so polling the whole list claims nothing; every non-null
            // answer is kept.
            var results = inputs.Select(i => i.GetButtonUp(listener, false)).Where(i => i.HasValue).ToList();
            // Null when no input answered for the listener, otherwise true if any of them reports the
            // button.
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }

        public static bool? GetButtonDown(this IEnumerable<InputSo> inputs, object listener)
        {
            var results = inputs.Select(i => i.GetButtonDown(listener, false)).Where(i => i.HasValue).ToList();
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }
        
        public static bool? GetButton(this IEnumerable<InputSo> inputs, object listener)
        {
            var results = inputs.Select(i => i.GetButton(listener, false)).Where(i => i.HasValue).ToList();
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }

        public static void Push(this IEnumerable<InputSo> inputs, object listener) => inputs.ForEach(i => i.Push(listener));
        public static void Pop(this IEnumerable<InputSo> inputs, object listener) => inputs.ForEach(i => i.Pop(listener));

        /// <summary>
        /// Consumes every input for the current frame, whichever listener is on top of its stack.
        /// </summary>
        public static void Consume(this IEnumerable<InputSo> inputs)
        {
            inputs.ForEach(i => i.Consume());
        }
    }
}
