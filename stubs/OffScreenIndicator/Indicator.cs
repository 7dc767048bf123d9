// Stands in for the Off Screen Indicator package's Ralnetia.Indicator: one kind of indicator as set
// up in the Inspector (its look), the kind an arrow (Ralnetia.ArrowIndicator) shows. Nothing is drawn
// here and no script reads its settings, so it holds none.
using System;

namespace Ralnetia
{
    [Serializable]
    public class Indicator
    {
    }
}
