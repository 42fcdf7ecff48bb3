/*
 * Wraps one animation Effect on a slide and fixes it either by deleting it or by changing its
 * effect type, as the AnimationFixOption asks. NoUndo is set because no earlier effect state is
 * kept, and Undo only runs the empty base version.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class AnimationFinding : Finding
    {
        public Effect Effect { get; private set; }

        public AnimationFinding(Rule rule, PowerPointSlide sld, Effect effect, string label, string description)
            : base(rule, sld, label, description)
        {
            Effect = effect;
            
            NoUndo = true;
        }

        public override void Fix(FixOption option)
        {
            var animationOption = option as AnimationFixOption;
            if(animationOption != null)
            {
                // An EffectType of -1 deletes the effect; any other value is cast to MsoAnimEffect
                // and assigned, so -1 can never be used as a real effect type here.
                if(animationOption.EffectType == -1)
                {
                    Effect.Delete();
                }
                else 
                {
                    Effect.EffectType = (MsoAnimEffect)animationOption.EffectType;
                }

                // Only reached for an AnimationFixOption, so any other option type leaves the
                // effect untouched.
                base.Fix(option);
            }
        }

        public override void Undo()
        {                        
            base.Undo();
        }

        public override void Dispose()
        {
            if (Effect != null)
            {
                try
                {
                    // Drops this wrapper's COM reference; a failure during release is ignored so
                    // that Dispose does not throw.
                    Marshal.ReleaseComObject(Effect);                    
                }
                catch
                {
                }                
            }
        }
    }
}
