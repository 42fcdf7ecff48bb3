// Stand-in for Microsoft.Office.Interop.PowerPoint.Sequence (an animation sequence: its effects in order).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Sequence
    {
        internal readonly System.Collections.Generic.List<Effect> Effects = new System.Collections.Generic.List<Effect>();

        public int Count => Effects.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Effect this[int Index] => Effects[Index - 1];

        public System.Collections.IEnumerator GetEnumerator() => Effects.GetEnumerator();

        /// <summary>
        /// Always appends the effect at the end; the interop AddEffect also takes Level, trigger
        /// and Index arguments.
        /// </summary>
        public Effect AddEffect(Shape Shape, MsoAnimEffect effectId)
        {
            var effect = new Effect(this, Shape) { EffectType = effectId };
            Effects.Add(effect);
            return effect;
        }
    }
}
