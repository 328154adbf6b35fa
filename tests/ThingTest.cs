using System;
using System.Linq;
using Microsoft.DirectX;
using Xunit;

namespace palinka.Tests
{
    public class ThingTest
    {
        static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt(Vector3.Dot(a - b, a - b));
        }

        [Fact]
        public void ASphereIsClosedOverAllItsPointsWithUnitNormals()
        {
            sphere s = new sphere(1000, 100, new Random(1), 10, 20, 5, true, 0);

            Assert.Equal(2 + 5 * 5, s.corner.Length);
            Assert.Equal(Enumerable.Range(0, s.corner.Length), s.index.Distinct().OrderBy(i => i));
            // Closed: every edge is shared by exactly two triangles.
            var edges = Enumerable.Range(0, s.index.Length)
                .Select(i => new[] { s.index[i], s.index[i % 3 == 2 ? i - 2 : i + 1] })
                .GroupBy(e => Math.Min(e[0], e[1]) + "-" + Math.Max(e[0], e[1]));
            Assert.All(edges, e => Assert.Equal(2, e.Count()));
            Assert.All(s.corner, c => Assert.Equal(1, Vector3.Dot(c.Normal, c.Normal), 4));
        }

        [Fact]
        public void ACapIsTheLastRingAndTheBottomPoleAndOnlyTheCopyMoves()
        {
            sphere s = new sphere(1000, 100, new Random(2), 10, 20, 6, true, 0);
            Vector3 pole = s.corner[s.corner.Length - 1].Position;

            sphere cap = s.TranslateAndCreate(0, 0, 1, 0, 0, 0, false);

            Assert.Equal(6 + 1, cap.corner.Length);
            Assert.Equal(3 * 6, cap.index.Length);
            Assert.All(cap.index, i => Assert.InRange(i, 0, 6));
            Assert.Equal(pole.Z + 1, cap.corner[6].Position.Z, 4);
            Assert.Equal(pole, s.corner[s.corner.Length - 1].Position);
        }

        [Fact]
        public void ACopySpinsAndCapsAsItsOriginalDoes()
        {
            sphere copy = new sphere(new sphere(1000, 100, new Random(5), 10, 20, 6, true, 0));
            Vector3 before = copy.corner[1].Position;

            copy.Rotate();

            Assert.True(Distance(before, copy.corner[1].Position) > 0);
            Assert.Equal(6 + 1, copy.TranslateAndCreate(0, 0, 0, 0, 0, 0, false).corner.Length);
        }

        [Fact]
        public void GrowShrinkSetsTheRadiusFromTheCentre()
        {
            sphere s = new sphere(1000, 100, new Random(3), 10, 20, 4, true, 0);
            float size = Distance(s.corner[0].Position, s.getCentre());

            s.GrowShrink(-0.5f);

            Assert.All(s.corner, c => Assert.Equal(size * 0.5f, Distance(c.Position, s.getCentre()), 3));
        }

        [Fact]
        public void ACubeTurnsRigidlyAboutADiagonalThatStaysPut()
        {
            cube c = new cube(2, 1, 1, 1, new Random(4), 10, 20);
            Vector3[] before = c.corner.Select(v => v.Position).ToArray();

            for (int i = 0; i < 100; i++)
            {
                c.Rotate();
            }

            Vector3[] after = c.corner.Select(v => v.Position).ToArray();
            Assert.Contains(Enumerable.Range(0, 8), i => Distance(before[i], after[i]) > 0.01f);
            Assert.Contains(Enumerable.Range(0, 4), i => Distance(before[i], after[i]) < 1e-4f && Distance(before[7 - i], after[7 - i]) < 1e-4f);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    Assert.Equal(Distance(before[i], before[j]), Distance(after[i], after[j]), 4);
                }
            }
        }
    }
}
