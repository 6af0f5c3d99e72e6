/*
 * Models an N×N×N twisting puzzle as a grid of piece objects, animates queued layer turns and
 * detects a solved state. NewCube builds or resets the pieces and queues a shuffle, while Rotate
 * and Shufle only enqueue Rotation records. Step, called every frame, plays the head of RQueue a
 * slice of angle at a time, then RotateArray permutes Data so each cell again names the piece now
 * sitting there. Pieces are created inactive: their transforms move, and each change must be
 * copied into CombinedCube.Cmb before Combine merges them into the one mesh that is drawn.
 */
using System;
using System.Collections.Generic;
using Assets.CubeRube.Core;
using Assets.CubeRube.Model;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.CubeRube.Core
{
    public static class Cube
    {
        /// <summary>
        /// Edge length in pieces; CreateCube reads it to decide which faces get stickers, so it
        /// must be set before pieces are built.
        /// </summary>
        public static int Size;
        /// <summary>
        /// Marks shuffle turns: Step plays them at ShuffleSpeed and holds off the solved check
        /// while it is set.
        /// </summary>
        public static bool IsShufle;
        public static bool IsQueue;
        /// <summary>
        /// Sampled by Step only when it starts a turn; that turn then completes in one frame, and
        /// the flag is cleared once the queue is empty.
        /// </summary>
        public static bool Skip = false;
        /// <summary>
        /// Indexed by current grid cell, not by origin: after each finished turn Data[x,y,z] is the
        /// piece now at that spot. Interior cells, with every coordinate strictly between 0 and
        /// Size-1, are skipped everywhere and hold default entries.
        /// </summary>
        public static CubeData[,,] Data;

        /// <summary>
        /// Pending turns; the head stays queued while it animates and is removed only when
        /// finished.
        /// </summary>
        public static readonly Queue<Rotation> RQueue = new Queue<Rotation>();
        public static readonly List<Rotation> UndoList = new List<Rotation>();

        /// <summary>
        /// Degrees turned so far in the current turn, signed like its Angle.
        /// </summary>
        private static float _tangle;
        private static readonly Camera Camera;
        private static readonly CameraOrbit CamO;
        private static GameObject _cubeRube;
        private static BoxCollider _collider;
        /// <summary>
        /// Copy of the turn being animated; IsNulled means none is in progress and Step should take
        /// the next one.
        /// </summary>
        private static Rotation _rq;
        /// <summary>
        /// PlayTime advances only while this is true.
        /// </summary>
        public static bool IsActive;
        public static bool IsShuffled;
        public static bool IsSaved;
        public static float PlayTime;

        /// <summary>
        /// Scratch buffers that CreateCube sizes and AddQuad fills; _qcount counts the quads
        /// written so far.
        /// </summary>
        private static Vector3[] _vlist;
        private static Vector3[] _normales;
        private static Vector2[] _uvs;
        private static int[] _triangles;
        private static int _qcount;

        private static readonly Quaternion Rot = Quaternion.identity;

        /// <summary>
        /// Runs on first use of Cube and needs the MainController instance to carry CameraOrbit and
        /// Camera components; IsSaved is true only when the stored "Saved" value is 1.
        /// </summary>
        static Cube()
        {
            IsSaved = PlayerPrefs.GetInt("Saved", 0) == 1;
            
            CamO = MainController.GetInstance().GetComponent<CameraOrbit>();
            Camera = MainController.GetInstance().GetComponent<Camera>();

            Materials.Mat.mainTexture = Textures.ColorTiled;
        }

        public static void NewCube(int size, int shufle = -1)
        {
            // Any half-played turn is abandoned here; Reset or the rebuild below puts the pieces
            // back in place.
            UndoList.Clear();
            RQueue.Clear();
            _rq.IsNulled = true;
            if (Size != size)
            {
                if (Data != null)
                {
                    // This loop still runs over the old Size, which is why Size is assigned only
                    // after it; interior cells hold no objects.
                    for (int x = 0; x < Size; x++)
                    for (int y = 0; y < Size; y++)
                    for (int z = 0; z < Size; z++)
                    {
                        if (x > 0 && x < Size-1 && y > 0 && y < Size-1 && z > 0 && z < Size-1)
                            continue;

                        // Each piece owns its own mesh, so the mesh is destroyed along with the
                        // object.
                        UnityEngine.Object.Destroy(Data[x, y, z].CubeObject.GetComponent<MeshFilter>().sharedMesh);
                        UnityEngine.Object.Destroy(Data[x, y, z].CubeObject);
                    }
                    
                    Data = null;
                }

                Size = size;
                CamO.Reset();
                CreateCubeRube(size);
            }
            else
                Reset();

            // With the default of -1 the shuffle queues Size*10 turns.
            Shufle(shufle);
        }

        private static void CreateCubeRube(int size)
        {
            // The root holding the collider and MouseAction is made once and kept across sizes;
            // only its collider is resized.
            if (_cubeRube == null)
            {
                _cubeRube = new GameObject("CubeRube");
                _collider = _cubeRube.AddComponent<BoxCollider>();
                var ms = _cubeRube.AddComponent<MouseAction>();
                ms.Camera = Camera;
            }

            _collider.size = new Vector3(size, size, size);
            
            // Upper bound, trimmed after the loop: for size 3 the bound is 54, but 27 − 1 = 26
            // shell pieces are made, count ends at 25 and the arrays shrink to 26.
            CombinedCube.Resize(size*size*6);

            int count = -1;

            Data = new CubeData[size, size, size];

            for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++)
            for (int z = 0; z < size; z++)
            {
                if (x > 0 && x < size - 1 && y > 0 && y < size - 1 && z > 0 && z < size - 1)
                    continue;

                count++;

                var c = Data[x, y, z].CubeObject = CreateCube(x, y, z);
                var t = Data[x, y, z].CubeTransform = c.transform;
                var cmf = Data[x, y, z].CubeObject.GetComponent<MeshFilter>();

                // Centers the grid on the origin at unit spacing: for size 3, x = 0, 1, 2 gives
                // −1, 0, 1; for size 4 it runs −1.5 to 1.5.
                t.position =
                Data[x, y, z].StartPosition = new Vector3(
                    -size*0.5f + x + 0.5f,
                    -size*0.5f + y + 0.5f,
                    -size*0.5f + z + 0.5f);

                // ArrayIndex keeps the creation cell and StartPosition the creation position,
                // which Reset uses to put the piece back.
                Data[x, y, z].ArrayIndex.Set(x, y, z);
                Data[x, y, z].MfIndex = count;

                CombinedCube.CmbMfs[count] = cmf;
                // The matrix is read after the position is set, so the combined mesh starts with
                // every piece in place.
                CombinedCube.Cmb[count] = new CombineInstance()
                {
                    mesh = cmf.sharedMesh,
                    transform = cmf.transform.localToWorldMatrix
                };
            }

            CombinedCube.Resize(count+1);
            CombinedCube.Combine();
        }

        private static GameObject CreateCube(int x, int y, int z)
        {
            GameObject cObject = new GameObject("Cube");
            // Kept inactive, so the piece shows only through the combined mesh while its transform
            // still drives the matrix.
            cObject.SetActive(false);
            MeshFilter mf = cObject.AddComponent<MeshFilter>();

            var v = Vertex.Vt;

            // Room for nine quads: six body faces plus, when Size is 2 or more, at most one
            // sticker per axis.
            _vlist = new Vector3[3 * 3 * 4];
            _normales = new Vector3[3 * 3 * 4];
            _uvs = new Vector2[3 * 3 * 4];
            _triangles = new int[3 * 3 * 2 * 3];
            _qcount = 0;

            AddQuad(v[0], v[1], v[2], v[3], Normal.Dn, TextureColor.Black);
            AddQuad(v[7], v[4], v[0], v[3], Normal.Ln, TextureColor.Black);
            AddQuad(v[4], v[5], v[1], v[0], Normal.Fn, TextureColor.Black);
            AddQuad(v[6], v[7], v[3], v[2], Normal.Bn, TextureColor.Black);
            AddQuad(v[5], v[6], v[2], v[1], Normal.Rn, TextureColor.Black);
            AddQuad(v[7], v[6], v[5], v[4], Normal.Un, TextureColor.Black);

            // A piece on the low or high boundary of an axis gets that side's sticker; on a size 3
            // grid corners get three, edges two, face centers one.
            if (x == 0) AddQuad(v[12], v[13], v[14], v[15], Normal.Ln, TextureColor.White);
            if (y == 0) AddQuad(v[16], v[17], v[18], v[19], Normal.Dn, TextureColor.Green);
            if (z == 0) AddQuad(v[8], v[9], v[10], v[11], Normal.Bn, TextureColor.Red);
            if (x == Size - 1) AddQuad(v[20], v[21], v[22], v[23], Normal.Rn, TextureColor.Yellow);
            if (y == Size - 1) AddQuad(v[24], v[25], v[26], v[27], Normal.Un, TextureColor.Blue);
            if (z == Size - 1) AddQuad(v[28], v[29], v[30], v[31], Normal.Fn, TextureColor.Orange);

            // Trims the buffers to the quads actually written, so the mesh carries no unused
            // vertices or zero triangle indices.
            Array.Resize(ref _vlist, _qcount * 4);
            Array.Resize(ref _normales, _qcount * 4);
            Array.Resize(ref _uvs, _qcount * 4);
            Array.Resize(ref _triangles, _qcount * 6);

            Mesh msh = new Mesh()
            {
                vertices = _vlist,
                triangles = _triangles,
                uv = _uvs,
                normals = _normales
            };
            msh.RecalculateBounds();

            mf.mesh = msh;

            return cObject;
        }

        /// <summary>
        /// Appends quad number _qcount with one shared normal: its four vertices go at 4·_qcount
        /// and its six triangle indices at 6·_qcount.
        /// </summary>
        private static void AddQuad(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 normal, Vector2[] uv)
        {
            int vOffset = _qcount*4;

            // vertices
            int count = vOffset;

            _vlist[count] = v0;
            _normales[count] = normal;
            // UV corners are taken in the order 3, 2, 0, 1 for v0 to v3.
            _uvs[count] = uv[3];

            _vlist[++count] = v1;
            _normales[count] = normal;
            _uvs[count] = uv[2];

            _vlist[++count] = v2;
            _normales[count] = normal;
            _uvs[count] = uv[0];

            _vlist[++count] = v3;
            _normales[count] = normal;
            _uvs[count] = uv[1];
            
            // triangles
            count = _qcount*6;

            // Two triangles share the v3–v1 diagonal; for the third quad, at offset 8, they are
            // 11, 9, 8 and 11, 10, 9.
            _triangles[count] = 0 + 3 + vOffset;
            _triangles[++count] = 0 + 1 + vOffset;
            _triangles[++count] = 0 + 0 + vOffset;

            _triangles[++count] = 0 + 3 + vOffset;
            _triangles[++count] = 0 + 2 + vOffset;
            _triangles[++count] = 0 + 1 + vOffset;

            _qcount++;
        }

        /// <summary>
        /// Queues a turn and moves nothing itself. The nonzero component of axis picks the spin
        /// direction and which coordinate of aCube names the layer, and its value sets the angle.
        /// </summary>
        public static void Rotate(Int3 aCube, Vector3 axis)
        {
            var rp = Vector3.zero;
            float pos = 0f;
            
            var frIndex = new Int3();
            var toIndex = new Int3();

            // Checked x, then y, then z; the cast truncates, so a component whose magnitude is
            // under 1 counts as zero.
            if ((int) axis.x != 0)
            {
                rp = Vector3.up;
                pos = axis.x;

                // From is inclusive and To exclusive, giving a one-cell slab across the whole
                // grid: axis (−1, 0, 0) with aCube.Y = 2 spins y = 2 about Vector3.up by −90°.
                frIndex.Set(0, aCube.Y, 0);
                toIndex.Set(Size, aCube.Y + 1, Size);
            }
            else
            if ((int)axis.y != 0)
            {
                rp = Vector3.right;
                pos = axis.y;

                frIndex.Set(aCube.X, 0, 0);
                toIndex.Set(aCube.X + 1, Size, Size);
            }
            else
            if ((int)axis.z != 0)
            {
                rp = Vector3.forward;
                pos = axis.z;

                frIndex.Set(0, 0, aCube.Z);
                toIndex.Set(Size, Size, aCube.Z + 1);
            }

            // A zero axis leaves From, To, RPoint and Angle at zero, and Step finishes such a turn
            // on its first frame without moving anything.
            var rq = new Rotation
            {
                From = frIndex,
                To = toIndex,
                Pos = pos,
                RPoint = rp,
                Axis = axis,
                Angle = 90f * pos
            };

            RQueue.Enqueue(rq);

            if (!IsShufle)
                UndoList.Add(rq);
        }

        /// <summary>
        /// Marks the puzzle shuffled as soon as the turns are queued, before any of them has
        /// played.
        /// </summary>
        public static void Shufle(int count = -1)
        {
            UndoList.Clear();
            // A count of zero or less means Size*10, e.g. 30 turns for size 3.
            if (count <= 0)
                count = Size*10;
            
            Vector3 axis = new Vector3();

            // Set before the turns are queued, so Rotate keeps them out of the undo history; Step
            // clears it once the queue drains, then resets the play time.
            IsShufle = true;
            for (int i = 0; i < count; i++)
            {
                // Integer Random.Range excludes its upper bound: 0–2 picks the axis, 0–1 the sign,
                // and 0 to Size−1 each coordinate.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        axis = Vector3.up;
                        break;
                    case 1:
                        axis = Vector3.right;
                        break;
                    case 2:
                        axis = Vector3.forward;
                        break;
                }

                if (UnityEngine.Random.Range(0, 2) == 1)
                    axis *= -1f;

                // Rotate reads only the coordinate tied to the axis, so a random interior cell
                // still names a valid layer.
                Rotate(new Int3(
                    UnityEngine.Random.Range(0, Size),
                    UnityEngine.Random.Range(0, Size),
                    UnityEngine.Random.Range(0, Size)),
                    axis);
            }
            IsShuffled = true;
        }

        /// <summary>
        /// Puts every piece back at its creation cell and position with identity rotation, undoing
        /// the permutation RotateArray applied to Data. RQueue and _rq are left alone; NewCube
        /// clears them before calling this.
        /// </summary>
        public static void Reset()
        {
            UndoList.Clear();
            CubeData[,,] d = new CubeData[Size, Size, Size];

            for (int x = 0; x < Size; x++)
            for (int y = 0; y < Size; y++)
            for (int z = 0; z < Size; z++)
            {
                if (x > 0 && x < Size - 1 && y > 0 && y < Size - 1 && z > 0 && z < Size - 1)
                    continue;

                var data = Data[x, y, z];
                var di = data.ArrayIndex;
                var ai = data.MfIndex;

                data.CubeTransform.rotation = Rot;
                data.CubeTransform.position = data.StartPosition;
                d[di.X, di.Y, di.Z] = data;
                
                // The piece transform just changed, so its combine matrix is refreshed before
                // Combine.
                CombinedCube.Cmb[ai].transform = CombinedCube.CmbMfs[ai].transform.localToWorldMatrix;
            }

            Data = d;
            CombinedCube.Combine();
            ResetTime();
            IsShuffled = false;
        }

        /// <summary>
        /// Solved means every shell piece shares one orientation, whichever way the whole puzzle
        /// faces; each piece is compared with the one visited before it. With one piece or none it
        /// returns true.
        /// </summary>
        public static bool IsSolved()
        {
            bool isSolved = true;
            CubeData d = new CubeData();
            bool firstPass = true;
            for (int x = 0; x < Size; x++)
            for (int y = 0; y < Size; y++)
            for (int z = 0; z < Size; z++)
            {
                if (x > 0 && x < Size - 1 && y > 0 && y < Size - 1 && z > 0 && z < Size - 1)
                    continue;

                if (firstPass)
                {
                    d = Data[x,y,z];
                    firstPass = false;
                }
                else
                {
                    // q and -q are one orientation, as after a full circle of a layer, so the dot
                    // product is taken either sign.
                    if (Mathf.Abs(Quaternion.Dot(d.CubeTransform.rotation, Data[x, y, z].CubeTransform.rotation)) <= 1f - Quaternion.kEpsilon)
                    {
                        isSolved = false;
                        // This leaves only the z loop, but isSolved never returns to true, so the
                        // result stands.
                        break;
                    }
                    
                    d = Data[x, y, z];
                }
            }
            return isSolved;
        }

        public static void ResetTime()
        {
            PlayTime = 0f;
        }

        /// <summary>
        /// Moves the clock and the current turn on by one frame. A turn spans several calls: the
        /// first peeks it, each call adds a slice to _tangle, and the call reaching the full angle
        /// clamps the last slice, permutes Data, dequeues the turn and checks for a win.
        /// </summary>
        public static void Step()
        {
            // Time counts whenever IsActive is set, even off the game screen, where turns are
            // paused.
            if (IsActive)
                PlayTime += Time.deltaTime;

            if (MainController.GetInstance().currentScreen != Enums.ScreenState.GameScreen)
                return;

            if (RQueue.Count <= 0)
                return;

            var skip = false;

            // Peek rather than Dequeue, so the turn stays queued until it finishes.
            if (_rq.IsNulled)
            {
                IsQueue = true;
                _tangle = 0f;
                _rq = RQueue.Peek();
                if (Skip)
                    skip = true;
            }
            
            float delta;

            if (skip)
                _tangle = delta = _rq.Angle;
            else
            {
                // Degrees this frame: an Angle of 90 at 0.02 s with speed 2 gives 3.6.
                delta = _rq.Angle * Time.deltaTime * (IsShufle ? Settings.ShuffleSpeed : Settings.AnimationSpeed);
                _tangle += delta;
            }

            var atan = Mathf.Abs(_tangle);
            var aran = Mathf.Abs(_rq.Angle);

            // Trims the overshoot so the slices sum to exactly Angle: 88 + 3.6 = 91.6 exceeds 90,
            // so delta becomes 3.6 − 1.6 = 2.0; at −90 the signs flip and it becomes −2.0.
            if (atan > aran)
                delta += _rq.Pos > 0f ? -(atan - aran) : atan - aran;

            // Reads Data as permuted by earlier turns, so the pieces now in the layer are the ones
            // that spin.
            for (int x = _rq.From.X; x < _rq.To.X; x++)
            for (int y = _rq.From.Y; y < _rq.To.Y; y++)
            for (int z = _rq.From.Z; z < _rq.To.Z; z++)
            {
                if (x > 0 && x < Size - 1 && y > 0 && y < Size - 1 && z > 0 && z < Size - 1)
                    continue;

                var cube = Data[x, y, z];
                // RPoint is both point and axis, so the spin line passes through the origin, the
                // center of the grid.
                cube.CubeTransform.RotateAround(_rq.RPoint, _rq.RPoint, delta);
                var ai = cube.MfIndex;
                CombinedCube.Cmb[ai].transform = CombinedCube.CmbMfs[ai].transform.localToWorldMatrix;
            }

            // After the clamp atan reaches aran on the final slice; a skipped turn reaches it on
            // its only frame.
            if (atan >= aran)
            {
                // Runs while _rq still holds the finished turn, since RotateArray reads its axis
                // and layer.
                RotateArray(_rq.Pos > 0f);
                _rq.IsNulled = true;
                RQueue.Dequeue();

                if (RQueue.Count == 0)
                {
                    IsQueue = false;
                    Skip = false;
                    if (IsShufle)
                    {
                        IsShufle = false;
                        ResetTime();
                    }
                }
                // Checked after every finished player turn once a shuffle has been queued.
                if (!IsShufle && IsShuffled && IsSolved())
                {
                    MainController.GetInstance().ShowScreen(Enums.ScreenState.ShareMenu);
                }
            }
            CombinedCube.Combine();
        }

        /// <summary>
        /// Turns the finished layer's entries in Data a quarter turn in place, ring by ring from
        /// the outside, with a four-way swap per position; the two branches are inverse cycles. For
        /// size 3 forward on an x turn, ring 0 at j = 0 moves [2,i,0] to [0,i,0], [2,i,2] to
        /// [2,i,0], [0,i,2] to [2,i,2] and [0,i,0] to [0,i,2].
        /// </summary>
        private static void RotateArray(bool forward)
        {
            int lmt = Size - 1;
            CubeData tmp;
            int i;
            if (forward)
            {
                // j runs n to Size−n−2, so an odd-size center stays put; on a middle layer every
                // ring past the first is interior, so default entries never swap with pieces.
                for (int n = 0; n < Size / 2; n++)
                {
                    for (int j = n; j < Size - n - 1; j++)
                    {
                        if ((int)_rq.Axis.x != 0)
                        {
                            i = _rq.From.Y;
                            tmp = Data[n, i, j];
                            Data[n, i, j] = Data[lmt - j, i, n];
                            Data[lmt - j, i, n] = Data[lmt - n, i, lmt - j];
                            Data[lmt - n, i, lmt - j] = Data[j, i, lmt - n];
                            Data[j, i, lmt - n] = tmp;
                        }
                        else if ((int)_rq.Axis.y != 0)
                        {
                            i = _rq.From.X;
                            tmp = Data[i, n, j];
                            Data[i, n, j] = Data[i, j, lmt - n];
                            Data[i, j, lmt - n] = Data[i, lmt - n, lmt - j];
                            Data[i, lmt - n, lmt - j] = Data[i, lmt - j, n];
                            Data[i, lmt - j, n] = tmp;
                        }
                        else if ((int)_rq.Axis.z != 0)
                        {
                            i = _rq.From.Z;
                            tmp = Data[n, j, i];
                            Data[n, j, i] = Data[j, lmt - n, i];
                            Data[j, lmt - n, i] = Data[lmt - n, lmt - j, i];
                            Data[lmt - n, lmt - j, i] = Data[lmt - j, n, i];
                            Data[lmt - j, n, i] = tmp;
                        }
                    }
                }
            }
            else
            {
                for (int n = 0; n < Size / 2; n++)
                {
                    for (int j = n; j < Size - n - 1; j++)
                    {
                        if ((int)_rq.Axis.x != 0)
                        {
                            i = _rq.From.Y;
                            tmp = Data[n, i, j];
                            Data[n, i, j] = Data[j, i, lmt - n];
                            Data[j, i, lmt - n] = Data[lmt - n, i, lmt - j];
                            Data[lmt - n, i, lmt - j] = Data[lmt - j, i, n];
                            Data[lmt - j, i, n] = tmp;
                        }
                        else if ((int)_rq.Axis.y != 0)
                        {
                            i = _rq.From.X;
                            tmp = Data[i, n, j];
                            Data[i, n, j] = Data[i, lmt - j, n];
                            Data[i, lmt - j, n] = Data[i, lmt - n, lmt - j];
                            Data[i, lmt - n, lmt - j] = Data[i, j, lmt - n];
                            Data[i, j, lmt - n] = tmp;
                        }
                        else if ((int)_rq.Axis.z != 0)
                        {
                            i = _rq.From.Z;
                            tmp = Data[n, j, i];
                            Data[n, j, i] = Data[lmt - j, n, i];
                            Data[lmt - j, n, i] = Data[lmt - n, lmt - j, i];
                            Data[lmt - n, lmt - j, i] = Data[j, lmt - n, i];
                            Data[j, lmt - n, i] = tmp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats seconds as hours:minutes:seconds with tenths, each padded to two digits: 3725.4
        /// gives 01:02:05.4.
        /// </summary>
        public static string TimeToStr(float time)
        {
            return Mathf.Floor(time/3600f).ToString("#00") + ":" +
                   Mathf.Floor(time%3600f/60f).ToString("#00") + ":" +
                   (time%60f).ToString("#00.0");
        }

        public static string GetPlayedTime()
        {
            return TimeToStr(PlayTime);
        }
    }
}
