/*
 * Builds coloured triangle meshes for Direct3D: a randomly tinted cube and a latitude/longitude
 * sphere, each keeping vertices in corner and triangle-list indices in index. Constructors draw
 * size, position, colour, transparency and spin from a caller-supplied Random, fill positions and
 * indices, and only then call the shared CalculateNormals. Later calls move vertex positions in
 * place by rotating about a pivot, rescaling onto a sphere around centre, or translating. Normals
 * are set once at construction, and none of these methods change them. TranslateAndCreate builds a
 * shifted sphere from an existing one, either as a full vertex copy or as just its bottom cap
 * drawn as a fan.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace palinka
{
    /// <summary>
    /// Base for the meshes, holding the vertex and index arrays plus the spin state that subclasses
    /// fill in.
    /// </summary>
    public class thing
    {
        public CustomVertex.PositionNormalColored[] corner;
        /// <summary>
        /// Triangle list: every three consecutive entries are positions in corner that form one
        /// triangle.
        /// </summary>
        public int[] index;
        protected Vector4 offset4;
        protected Vector3 offset3;
        /// <summary>
        /// Pivot for the cube's spin, taken from the start vertex at construction.
        /// </summary>
        protected Vector3 axisStartVertexOffset;
        /// <summary>
        /// Rotation angle in radians that each parameterless Rotate call applies.
        /// </summary>
        protected float theta;
        protected int axisStartVertex;
        /// <summary>
        /// Alpha passed to Color.FromArgb, which throws unless it lies in 0..255.
        /// </summary>
        protected int myAlpha;

        /// <summary>
        /// Gives each vertex the average of the unit face normals of every triangle that uses it.
        /// Each face counts equally, whatever its area.
        /// </summary>
        public void CalculateNormals()
        {
            // Zeroing first keeps a second call from adding onto the sums left by the first.
            for (int i = 0; i < index.Length / 3; i++)
            {
                corner[index[i * 3]].Normal -= corner[index[i * 3]].Normal;
                corner[index[i * 3 + 1]].Normal -= corner[index[i * 3 + 1]].Normal;
                corner[index[i * 3 + 2]].Normal -= corner[index[i * 3 + 2]].Normal;
            }

            for (int i = 0; i < index.Length / 3; i++)
            {
                // Cross((p1 - p0), (p0 - p2)) points opposite (p1 - p0)×(p2 - p0), so the normal's
                // side follows the triangle's winding order.
                Vector3 dif1 = corner[index[i * 3 + 1]].Position - corner[index[i * 3]].Position;
                Vector3 dif2 = corner[index[i * 3]].Position - corner[index[i * 3 + 2]].Position;
                Vector3 cross = Vector3.Cross(dif1, dif2);
                cross.Normalize();
                corner[index[i * 3]].Normal += cross;
                corner[index[i * 3 + 1]].Normal += cross;
                corner[index[i * 3 + 2]].Normal += cross;
            }

            // Normalizing the summed face normals turns them into a unit average direction.
            for (int i = 0; i < corner.Length; i++)
            {
                corner[i].Normal = Vector3.Normalize(corner[i].Normal);
            }
        }
    }

    public class cube : thing
    {
        /// <summary>
        /// Places an axis-aligned cube with one corner at (a, b, c), then draws a spin speed, a
        /// rotation axis, an alpha and per-vertex colours from r.
        /// </summary>
        public cube(float edge, float a, float b, float c, Random r, int minalpha, int maxalpha)
        {
            offset4 = new Vector4(a, b, c, 1);
            offset3 = new Vector3(a, b, c);
            // Next(-200, 200) gives -200..199. For example, 100 becomes 100·2π/144000 ≈ 0.00436
            // rad per Rotate call.
            theta = (float)(r.Next(-200, 200) * 2 * Math.PI / 144000);
            // Picks one of corners 0..3. Its opposite corner is 7 minus it, so the axis is always
            // a body diagonal.
            axisStartVertex = r.Next(0, 4);
            // Next returns a value from min up to max minus one, or min when the two are equal.
            myAlpha = r.Next(Math.Min(minalpha, maxalpha), Math.Max(minalpha, maxalpha));

            corner = new CustomVertex.PositionNormalColored[8];

            // Bit 0 of the corner number sets x = edge, bit 1 sets y = -edge, and bit 2 sets z =
            // edge. Flipping all bits (7 - i) therefore gives the diagonally opposite corner.
            corner[0].Position = new Vector3(0, 0, 0) + offset3;
            corner[1].Position = new Vector3(edge, 0, 0) + offset3;
            corner[2].Position = new Vector3(0, -edge, 0) + offset3;
            corner[3].Position = new Vector3(edge, -edge, 0) + offset3;
            corner[4].Position = new Vector3(0, 0, edge) + offset3;
            corner[5].Position = new Vector3(edge, 0, edge) + offset3;
            corner[6].Position = new Vector3(0, -edge, edge) + offset3;
            corner[7].Position = new Vector3(edge, -edge, edge) + offset3;
            
            // The start vertex lies on the rotation axis, so it never moves and this stored copy
            // stays equal to its position.
            axisStartVertexOffset = corner[axisStartVertex].Position;

            for (int i = 0; i < 8; i++)
            {
                // Each vertex gets its own random colour with channels 0..254, which Direct3D
                // blends across the faces.
                corner[i].Color =
                    System.Drawing.Color.FromArgb(myAlpha, r.Next(255), r.Next(255), r.Next(255)).ToArgb();
            }

            // Twelve triangles, two per face: z = 0, z = edge, x = 0, x = edge, y = 0 and y =
            // -edge.
            index = new int[36];

            index[0] = 0;
            index[1] = 1;
            index[2] = 2;

            index[3] = 2;
            index[4] = 1;
            index[5] = 3;

            index[6] = 5;
            index[7] = 4;
            index[8] = 7;

            index[9] = 7;
            index[10] = 4;
            index[11] = 6;

            index[12] = 4;
            index[13] = 0;
            index[14] = 6;

            index[15] = 6;
            index[16] = 0;
            index[17] = 2;

            index[18] = 1;
            index[19] = 5;
            index[20] = 3;

            index[21] = 3;
            index[22] = 5;
            index[23] = 7;

            index[24] = 4;
            index[25] = 5;
            index[26] = 0;

            index[27] = 0;
            index[28] = 5;
            index[29] = 1;

            index[30] = 2;
            index[31] = 3;
            index[32] = 6;

            index[33] = 6;
            index[34] = 3;
            index[35] = 7;

            // This must run after positions and indices are set, because it reads both.
            CalculateNormals();
        }

        /// <summary>
        /// Spins the cube by theta about its body diagonal from corner axisStartVertex to corner 7
        /// - axisStartVertex. The axis is recomputed each call, but it keeps its direction because
        /// both ends stay on it.
        /// </summary>
        public void Rotate()
        {
            Vector4 temp = new Vector4();
            Matrix matRot = Matrix.RotationAxis
                    (corner[axisStartVertex].Position - corner[7 - axisStartVertex].Position, theta);

            for (int i = 0; i < 8; i++)
            {
                // Moving the pivot to the origin first makes the rotation turn about the diagonal
                // rather than a line through the world origin.
                corner[i].Position = corner[i].Position - axisStartVertexOffset;
                temp.X = corner[i].Position.X;
                temp.Y = corner[i].Position.Y;
                temp.Z = corner[i].Position.Z;
                temp.W = 1;
                temp.Transform(matRot);
                corner[i].Position = new Vector3(temp.X, temp.Y, temp.Z);
                corner[i].Position = corner[i].Position + axisStartVertexOffset;
            }
        }
    }

    public class sphere : thing
    {
        private int numLinesOfLatitude;
        private int numLinesOfLongitude;
        /// <summary>
        /// Vertex count, 2 + lines², set only by the randomising constructor.
        /// </summary>
        public int numPoints;
        private int numberOfTrianglesNeeded;
        private int numberOfIndicesNeeded;
        /// <summary>
        /// Point that the scaling and centre-based rotations pivot about. Translate moves it along
        /// with the vertices.
        /// </summary>
        private Vector3 centre;
        private Vector3 myRotationAxis;
        private float size;
        /// <summary>
        /// Number of full grow-shrink cycles the bulge completes over steps in GrowShrink(n,
        /// steps).
        /// </summary>
        double bulges;
        /// <summary>
        /// When false, GrowShrink(n, steps) leaves the vertices alone.
        /// </summary>
        private bool bulge;

        /// <summary>
        /// corner and index are array references, so the copy shares vertex storage with s, and
        /// moving either sphere moves both.
        /// </summary>
        public sphere(sphere s)
        {
            this.centre = s.centre;
            this.corner = s.corner;
            this.index = s.index;
            this.bulge = s.bulge;
            this.myRotationAxis = s.myRotationAxis;
            this.myAlpha = s.myAlpha;
            this.size = s.size;
            this.theta = s.theta;
            this.bulges = s.bulges;
            this.numLinesOfLongitude = s.numLinesOfLongitude;
        }

        public int getNumLinesOfLongitude() { return this.numLinesOfLongitude; }

        /// <summary>
        /// With whole, the sphere gets its own copy of every vertex but shares idx. Otherwise it
        /// keeps only the last longitudes + 1 vertices and builds its own fan indices.
        /// </summary>
        public sphere(Vector3 cnt, CustomVertex.PositionNormalColored[] crnr, 
                        int[] idx, bool blg, Vector3 myrotaxis, int myalp, float sze, int longitudes, bool whole)
        {
            this.centre = cnt;

            if (whole)
            {
                // The vertex structs are copied one by one, so later moves of this sphere leave
                // crnr untouched.
                corner = new CustomVertex.PositionNormalColored[crnr.Length];
                for (int i = 0; i < crnr.Length; i++)
                {
                    corner[i] = crnr[i];
                }
                index = idx;
            }
            else
            {
                // For a sphere from the randomising constructor, these are the bottom ring
                // followed by the south pole, which lands at local position longitudes.
                corner = new CustomVertex.PositionNormalColored[longitudes + 1];
                for (int i = 0;  i < longitudes + 1; i++)
                {
                    corner[i] = crnr[crnr.Length - 1 - longitudes + i];
                }

                index = new int[3 * longitudes];

                // Fan of (pole, i + 1, i) that wraps the last to 0. For longitudes = 4 it gives
                // (4,1,0), (4,2,1), (4,3,2) and (4,0,3).
                for (int i = 0, a=0; i < longitudes; i++)
                {
                    index[a++] = longitudes;
                    if (i + 1 == longitudes)
                    {
                        index[a++] = 0;
                    }
                    else
                    {
                        index[a++] = i + 1;
                    }
                    index[a++] = i;
                }
            }

            this.bulge = blg;
            this.myRotationAxis = myrotaxis;
            this.myAlpha = myalp;
            this.size = sze;
            this.numLinesOfLongitude = longitudes;
        }

        /// <summary>
        /// Builds a UV sphere of lines rings by lines meridians around a random centre. radius and
        /// spacing are in hundredths of a unit.
        /// </summary>
        public sphere(decimal radius, decimal spacing, Random rrr, int minalpha, int maxalpha, 
                        int lines, bool multi, int bulgeMax)
        {
            // Next(10) gives 0..9, so a sphere bulges on about half of the draws.
            if (rrr.Next(10) < 5) { this.bulge = false; } 
            else { this.bulge = true; }

            // Draws from 0 up to bulgeMax minus one, or from bulgeMax up to -1 when bulgeMax is
            // negative.
            bulges = rrr.Next(Math.Min(0, bulgeMax), Math.Max(0, bulgeMax));
            this.numLinesOfLatitude = lines;
            this.numLinesOfLongitude = lines;
            // Two poles plus one vertex per ring and meridian. lines = 3 gives 11 vertices.
            this.numPoints = 2 + numLinesOfLatitude * numLinesOfLongitude;
            int i = 1;

            // radius 500 gives a size of 0 to 4.99 units.
            this.size = rrr.Next((int)radius) / 100.0f;

            double latitude, longitude;

            float offsetx = rrr.Next((int)(-spacing), (int)(spacing)) / 100.0f;
            float offsety = rrr.Next((int)(-spacing), (int)(spacing)) / 100.0f;
            float offsetz = rrr.Next((int)(-spacing), (int)(spacing)) / 100.0f;
            centre = new Vector3(offsetx, offsety, offsetz);

            this.myRotationAxis = new Vector3(rrr.Next(-300, 300) / 300.0f, rrr.Next(-300, 300) / 300.0f,
                                                    rrr.Next(-300, 300) / 300.0f);
            // Angle from -0.005 to about 0.00498 rad per Rotate call.
            this.theta = rrr.Next(-300, 300) / (60000.0f);

            corner = new CustomVertex.PositionNormalColored[numPoints];

            // Vertex 0 is the +z pole. Ring j, meridian k sits at 1 + j·lines + k, and the last
            // vertex is the -z pole.
            corner[0].Position = new Vector3(0 + offsetx, 0 + offsety, size + offsetz);

            for (int j = 0; j < numLinesOfLatitude; j++)
            {
                // Dividing by lines + 1 spaces the rings strictly between the poles. lines = 3
                // puts them at π/4, π/2 and 3π/4.
                latitude = (j + 1) * Math.PI / (numLinesOfLatitude + 1);
                for (int k = 0; k < numLinesOfLongitude; k++)
                {
                    longitude = k * 2 * Math.PI / numLinesOfLongitude;

                    float xcoord = (float)(Math.Sin(latitude) * Math.Cos(longitude));
                    float ycoord = (float)(Math.Sin(latitude) * Math.Sin(longitude));
                    float zcoord = (float)(Math.Cos(latitude));

                    corner[i].Position = new Vector3(xcoord * size + offsetx, ycoord * size + offsety, zcoord*size + offsetz);
                    i++;
                }
            }

            corner[numPoints - 1].Position = new Vector3(0 + offsetx, 0 + offsety, -1 * size + offsetz);

            int r, g, b;
            // One alpha for the whole sphere, unlike the cube's per-vertex colours.
            int alpha = rrr.Next(Math.Min(minalpha, maxalpha), Math.Max(minalpha, maxalpha));
            
            r = rrr.Next(160);
            g = rrr.Next(160);
            b = rrr.Next(160);

            int roffset, goffset, boffset;

            for (int j = 0; j < corner.Length; j++)
            {
                if (multi)
                {
                    // The base channel is at most 159 and the offset at most 39, so a channel
                    // never exceeds 198 and FromArgb accepts it.
                    roffset = r + rrr.Next(40);
                    goffset = g + rrr.Next(40);
                    boffset = b + rrr.Next(40);
                    corner[j].Color = System.Drawing.Color.FromArgb(alpha, roffset, goffset, boffset).ToArgb();
                }
                else
                {
                    corner[j].Color = System.Drawing.Color.FromArgb(alpha, r, g, b).ToArgb();
                }
            }

            // L cap triangles at each pole plus 2L for each of the L - 1 bands, which is 2L² in
            // all. L = 3 gives 18 triangles and 54 indices.
            numberOfTrianglesNeeded = 2 * numLinesOfLongitude + 2 * numLinesOfLongitude * (numLinesOfLatitude - 1);
            numberOfIndicesNeeded = numberOfTrianglesNeeded * 3;
            int indexX = 0;
            index = new int[numberOfIndicesNeeded]; 

            //Just triangles around the top point
            for (i = 0; i < numLinesOfLongitude; i++)
            {
                // Triangles (0, i + 1, i + 2) around the north pole. For L = 3 they are (0,1,2),
                // (0,2,3) and (0,3,1).
                index[indexX++] = 0;
                index[indexX++] = i + 1;
                if (i + 2 <= numLinesOfLongitude)
                    index[indexX++] = i + 2;
                else
                    //because it is a circle
                    index[indexX++] = (i + 2) % numLinesOfLongitude;
            }

            // First of two triangles for each quad between ring j_ and ring j_ + 1.
            int j_ = 0, k_ = 0, tt;
            for (j_ = 0; j_ < numLinesOfLatitude - 1; j_++)
            {
                for (k_ = 0; k_ < numLinesOfLongitude; k_++)
                {
                    // tt is the vertex on ring j_ at meridian k_. tt + L is the vertex below it on
                    // the next ring.
                    tt = j_ * numLinesOfLongitude + 1 + k_;
                    index[indexX++] = tt + numLinesOfLongitude;
                    // (j_ + 2)·L is the last vertex of the lower ring. With L = 3, j_ = 0, k_ = 2
                    // this gives tt = 3, and the triangle wraps to (6,4,3).
                    if (tt + 1 + numLinesOfLongitude <= (j_ + 2) * numLinesOfLongitude)
                        index[indexX++] = tt + numLinesOfLongitude + 1;
                    else
                        // because i is a circle
                        index[indexX++] = tt + 1;
                    index[indexX++] = tt;
                }
            }

            // Second triangle of each quad. With L = 3, j_ = 0, k_ = 2 both wraps apply, giving
            // (4,1,3).
            for (j_ = 0; j_ < numLinesOfLatitude - 1; j_++)
            {
                for (k_ = 0; k_ < numLinesOfLongitude; k_++)
                {
                    tt = j_ * numLinesOfLongitude + 1 + k_;

                    if (tt + numLinesOfLongitude + 1 <= (j_ + 2) * numLinesOfLongitude)
                        index[indexX++] = tt + numLinesOfLongitude + 1;
                    else
                        // because i is a circle
                        index[indexX++] = tt + 1;

                    // Past the end of ring j_, the next vertex is that ring's first, at j_·L + 1.
                    if (tt + 1 <= (j_ + 1) * numLinesOfLongitude)
                        index[indexX++] = tt + 1;
                    else
                        // because it is a circle
                        index[indexX++] = j_ * numLinesOfLongitude + 1;

                    index[indexX++] = tt;
                }
            }

            //just triangles around the bottom point
            for (i = 0; i < numLinesOfLongitude; i++)
            {
                // t1 walks the last ring. For L = 3 the south pole is 10 and the ring is 7, 8, 9,
                // giving (10,8,7), (10,9,8) and (10,7,9).
                int t1 = numPoints - 1 - numLinesOfLongitude + i;
                index[indexX++] = numPoints - 1;
                if (t1 + 1 == numPoints - 1 )
                {
                    index[indexX++] = numPoints - 1 - numLinesOfLongitude;
                }
                else
                {
                    index[indexX++] = t1 + 1;
                }
                index[indexX++] = t1;

            }
            CalculateNormals();
        }

        /// <summary>
        /// Sets every vertex to a radius of size·(1 + factor) from centre. factor swings between
        /// -0.75 and 0.75, completing bulges cycles as n goes from 0 to steps.
        /// </summary>
        public void GrowShrink(int n, int steps)
        {
            if (this.bulge)
            {
                // With bulges = 2, steps = 100 and n = 12: sin(0.48π) ≈ 0.998, so the radius is
                // about 1.75·size.
                float factor = 0.75f * (float)Math.Sin(bulges * n * 2.0 * Math.PI / steps);
                for (int i = 0; i < corner.Length; i++)
                {
                    // Each vertex is reduced to its direction before rescaling, so the radius set
                    // here replaces the previous one rather than compounding it.
                    corner[i].Position = corner[i].Position - centre;
                    corner[i].Position = Vector3.Normalize(corner[i].Position);
                    corner[i].Position = corner[i].Position * (size * (1.0f + factor));
                    corner[i].Position = corner[i].Position + centre;

                }
            }
        }

        /// <summary>
        /// Like the bulge version, but puts every vertex at the fixed radius size·(1 + grow),
        /// whatever the bulge flag says.
        /// </summary>
        public void GrowShrink(float grow)
        {
            for (int i = 0; i < corner.Length; i++)
            {
                corner[i].Position = corner[i].Position - centre;
                corner[i].Position = Vector3.Normalize(corner[i].Position);
                corner[i].Position = corner[i].Position * (size * (1.0f + grow));
                corner[i].Position = corner[i].Position + centre;
            }
        }

        /// <summary>
        /// Moves centre together with the vertices, so later scaling and rotation pivot about the
        /// new position.
        /// </summary>
        public void Translate(float xx, float yy, float zz)
        {
            Vector3 myVector = new Vector3(xx, yy, zz);
            this.centre = this.centre + myVector;

             for (int i = 0; i < corner.Length; i++)
             {
                 corner[i].Position = corner[i].Position + myVector;
             }
        }

        /// <summary>
        /// Returns a new sphere shifted by (xx, yy, zz) after that offset is rotated by the negated
        /// angles. This sphere's vertices are left in place.
        /// </summary>
        public sphere TranslateAndCreate(float xx, float yy, float zz, float xTheta, float yTheta, float zTheta, bool whole)
        {
            Vector4 temp = new Vector4();
            temp.X = xx;
            temp.Y = yy;
            temp.Z = zz;
            temp.W = 1;

            // Negated X, Y and Z rotations, applied in that order under Direct3D's row-vector
            // convention.
            Matrix matRot = Matrix.RotationX(-xTheta) * Matrix.RotationY(-yTheta) * Matrix.RotationZ(-zTheta);

            temp.Transform(matRot);

            Vector3 myVector = new Vector3(temp.X, temp.Y, temp.Z);
            // Passing whole selects a full vertex copy or a fan of this sphere's bottom ring and
            // south pole.
            sphere tS = new sphere(this.centre, this.corner, this.index, this.bulge, this.myRotationAxis,
                                                this.myAlpha, this.size, this.numLinesOfLongitude, whole);

            tS.centre = tS.centre + myVector;

            for (int i = 0; i < tS.corner.Length; i++)
            {
                tS.corner[i].Position = tS.corner[i].Position + myVector;
            }

            return tS;
        }

        /// <summary>
        /// Spins about myRotationAxis through centre by the stored theta.
        /// </summary>
        public void Rotate()
        {
            Vector4 temp = new Vector4();
            Matrix matRot = Matrix.RotationAxis(this.myRotationAxis, theta);

            for (int i = 0; i < this.corner.Length; i++)
            {
                corner[i].Position = corner[i].Position - this.centre;
                temp.X = corner[i].Position.X;
                temp.Y = corner[i].Position.Y;
                temp.Z = corner[i].Position.Z;
                temp.W = 1;
                temp.Transform(matRot);
                corner[i].Position = new Vector3(temp.X, temp.Y, temp.Z);
                corner[i].Position = corner[i].Position + this.centre;
            }
        }

        /// <summary>
        /// Same pivot about centre, but with a caller-given axis and angle.
        /// </summary>
        public void Rotate(Vector3 myAxis, float myTheta)
        {
            Vector4 temp = new Vector4();
            Matrix matRot = Matrix.RotationAxis(myAxis, myTheta);

            for (int i = 0; i < this.corner.Length; i++)
            {
                corner[i].Position = corner[i].Position - this.centre;
                temp.X = corner[i].Position.X;
                temp.Y = corner[i].Position.Y;
                temp.Z = corner[i].Position.Z;
                temp.W = 1;
                temp.Transform(matRot);
                corner[i].Position = new Vector3(temp.X, temp.Y, temp.Z);
                corner[i].Position = corner[i].Position + this.centre;
            }
        }

        public void Rotate(float mytheta)
        {
            Vector4 temp = new Vector4();
            Matrix matRot = Matrix.RotationAxis(this.myRotationAxis, mytheta);

            for (int i = 0; i < this.corner.Length; i++)
            {
                corner[i].Position = corner[i].Position - this.centre;
                temp.X = corner[i].Position.X;
                temp.Y = corner[i].Position.Y;
                temp.Z = corner[i].Position.Z;
                temp.W = 1;
                temp.Transform(matRot);
                corner[i].Position = new Vector3(temp.X, temp.Y, temp.Z);
                corner[i].Position = corner[i].Position + this.centre;
            }
        }


        /// <summary>
        /// Rotates about the world origin, not about centre, and leaves centre unchanged.
        /// </summary>
        public void Rotate(float xx, float yy, float zz)
        {
            Vector4 temp = new Vector4();
            Matrix matRotX = Matrix.RotationX(xx);
            Matrix matRotY = Matrix.RotationY(yy);
            Matrix matRotZ = Matrix.RotationZ(zz);
            // With row vectors, the Z rotation is applied first, then Y, then X.
            Matrix RotXYZ = matRotZ * matRotY * matRotX;

            for (int i = 0; i < this.corner.Length; i++)
            {
                temp.X = corner[i].Position.X;
                temp.Y = corner[i].Position.Y;
                temp.Z = corner[i].Position.Z;
                temp.W = 1;
                temp.Transform(RotXYZ);
                corner[i].Position = new Vector3(temp.X, temp.Y, temp.Z);
            }
        }

        public Vector3 getCentre() { return this.centre; }      
    }
}
