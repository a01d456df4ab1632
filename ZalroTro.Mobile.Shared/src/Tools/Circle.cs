/*
 * Yields numCircles circles of circleRadius, spaced evenly on a ring around the center. The ring's
 * radius is jobRadius plus circleRadius when outside is true, and jobRadius minus circleRadius
 * otherwise. Offsets become degrees: x moves latitude by a fixed factor, and y moves longitude by
 * invLng, which grows as cos(lat) shrinks.
 */
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class Circle
    {
        public Double lat { get; set; }
        public Double lng { get; set; }
        public Double radius { get; set; }
    }

    public class CircleHelper
    {
        public static System.Collections.Generic.IEnumerable<Circle> WrappingCircles(double lat, double lng, double jobRadius, int numCircles, bool outside, double circleRadius = 110)
        {
            var invLng = (360)/(40075000 * Math.Cos(lat * Math.PI / 180));
            var radians = (2 * Math.PI) / numCircles;
            // Example: jobRadius 200 with the default 110 gives a ring of 310 outside or 90
            // inside.
            var radius = jobRadius + (outside ? 1.0 : -1.0) * circleRadius;
            for(int i = 0; i < numCircles; i ++)
            {
                var x = Math.Cos(radians * i) * radius;
                var y = Math.Sin(radians * i) * radius;
                yield return new Circle() { lat = lat + x * 8.98311174991017E-06, lng = lng + y * invLng, radius = circleRadius };
            }
        }
    }
}
