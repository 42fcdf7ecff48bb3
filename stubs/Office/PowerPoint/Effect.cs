// Stand-in for Microsoft.Office.Interop.PowerPoint.Effect: one animation effect of a sequence.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Effect
    {
        private readonly Sequence sequence;

        internal Effect(Sequence sequence, Shape shape)
        {
            this.sequence = sequence;
            Shape = shape;
        }

        public Shape Shape { get; }
        public MsoAnimEffect EffectType { get; set; } = MsoAnimEffect.msoAnimEffectAppear;
        public string DisplayName => Shape.Name + ": " + EffectType.ToString().Replace("msoAnimEffect", "");

        public void Delete() => sequence.Effects.Remove(this);
    }
}
