using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;

namespace Forgotten
{
    public static class InputListExtensions
    {
        /// <summary>
        /// Returns the axis from the first input whose listener check passes for obj, or null when
        /// none does. The inputs are checked without consuming; the winning input is then read with
        /// the default consume flag, which makes it consumed for the rest of the frame.
        /// </summary>
        public static float? GetAxis(this IEnumerable<InputSo> inputs, object obj) => 
            inputs.FirstOrDefault(i => i.GetAxis(obj, false).HasValue)?.GetAxis(obj);
        
        public static float? GetAxisRaw(this IEnumerable<InputSo> inputs, object obj) => 
            inputs.FirstOrDefault(i => i.GetAxisRaw(obj, false).HasValue)?.GetAxisRaw(obj);

        public static bool? GetButtonUp(this IEnumerable<InputSo> inputs, object obj)
        {
            // Queried with consume false, so polling the whole list claims nothing; every non-null
            // answer is kept.
            var results = inputs.Select(i => i.GetButtonUp(obj, false)).Where(i => i.HasValue).ToList();
            // Null when no input answered for obj, otherwise true if any of them reports the
            // button.
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }

        public static bool? GetButtonDown(this IEnumerable<InputSo> inputs, object obj)
        {
            var results = inputs.Select(i => i.GetButtonDown(obj, false)).Where(i => i.HasValue).ToList();
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }
        
        public static bool? GetButton(this IEnumerable<InputSo> inputs, object obj)
        {
            var results = inputs.Select(i => i.GetButton(obj, false)).Where(i => i.HasValue).ToList();
            return results.IsEmpty() ? default : results.Any(i => i.Value);
        }

        public static void Push(this IEnumerable<InputSo> inputs, object obj) => inputs.ForEach(i => i.Push(obj));
        public static void Pop(this IEnumerable<InputSo> inputs, object obj) => inputs.ForEach(i => i.Pop(obj));

        /// <summary>
        /// Consumes every input for the current frame, whether or not obj is on top of its stack.
        /// </summary>
        public static void Consume(this IEnumerable<InputSo> inputs)
        {
            inputs.ForEach(i => i.Consume());
        }
    }
}
