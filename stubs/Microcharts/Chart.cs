// Stand-in for Microcharts' chart models: they hold their entries and scale; nothing is drawn.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
    }

    public class RadialGaugeChart : Chart
    {
        public float LineSize { get; set; }
    }

    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }
        public SKColor Color { get; set; }
    }
}
