/*
 * Builds and animates a row of flat quads that traces a path through the given points. The
 * constructor takes a MeshFilter and a PathHint and gives the renderer its own material.
 * Regenerate then runs the points through two smoothing passes, subdivision, and resampling at a
 * fixed spacing, emitting one quad per resampled point with u running from 0 to the point count.
 * UpdateAnim, called each frame, drives a state machine that reveals the quads by widening the
 * shader's _StartUV/_EndUV window, then hides them from the start end. DoneAnim resets the
 * animation, and Dispose destroys the material instance, the GameObject and the mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD {
    public class PathHintMesh : IDisposable {
        private const string PATH_HINT_NAME_PREFIX = "path_hint_mesh_";
        private const string SHADER_PROPERTY_COLOR = "_Color";
        private const string SHADER_PROPERTY_MAINTEX = "_MainTex";
        private const string SHADER_PROPERTY_RANGE = "_Range";
        private const string SHADER_PROPERTY_START_UV = "_StartUV";
        private const string SHADER_PROPERTY_END_UV = "_EndUV";
        private PathTypes _type;
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRenderer;
        private int _pointCount;
        private AnimPeriod _animPeriod = AnimPeriod.Init;
        private float _elapsed;
        private float _duration;
        /// <summary>
        /// The timings are computed on first use and cached in the nullable fields below.
        /// Regenerate clears the three that depend on _pointCount, so they follow a new point
        /// count. For example, 20 points with a fade-in speed of 10 give a FadeInTime of 2.
        /// </summary>
        private float FadeDelay { get { return _fadeDelay ?? (_fadeDelay = PathHintManager.DELAY_BETWEEN_FADE).Value; } }
        private float FadeInTime { get { return _fadeInTime ?? (_fadeInTime = _pointCount / PathHintManager.FADEIN_SPEED).Value; } }
        private float FadeOutTime { get { return _fadeOutTime ?? (_fadeOutTime = _pointCount / PathHintManager.FADEOUT_SPEED).Value; } }
        public float AnimTime { get { return _animTime ?? (_animTime = FadeInTime + FadeOutTime + FadeDelay).Value; } }
        private float? _fadeDelay;
        private float? _fadeInTime;
        private float? _fadeOutTime;
        private float? _animTime;
        private Mesh _mesh;
        private enum AnimPeriod {
            Init = 0, FadeIn, FadeDelay, FadeOut
        }
        public PathHintMesh(string name, MeshFilter meshFilter, PathHint path) {
            _meshFilter = meshFilter;
            _meshRenderer = meshFilter.gameObject.GetComponent<MeshRenderer>();
            // In Unity, reading material yields an instance owned by this renderer, so the shader
            // values set here, in SetUVRange and in SetType affect only this hint; Dispose
            // destroys that instance.
            _meshRenderer.material = _meshRenderer.sharedMaterial;
            _meshRenderer.material.SetFloat(SHADER_PROPERTY_RANGE, PathHintManager.GRADIENT_RANGE);
            SetName(name);
            // Regenerate resets _type to None, so this SetType pushes the path's color and texture
            // unless the path type is itself None.
            Regenerate(path.Points);
            SetType(path.Type);

        }
        /// <summary>
        /// The _meshFilter check makes a second call only clear the fields. The material instance
        /// is a separate object that destroying the GameObject does not remove.
        /// </summary>
        public void Dispose() {
            if (_meshFilter != null) {
                UnityEngine.Object.Destroy(_meshRenderer.material);
                UnityEngine.Object.Destroy(_meshFilter.gameObject);
            }
            if (_mesh != null) {
                UnityEngine.Object.Destroy(_mesh);
            }
            _mesh = null;
            _meshFilter = null;
            _meshRenderer = null;
        }
        /// <summary>
        /// Returns to Init and collapses the visible window to 0..0, so the next UpdateAnim starts
        /// a fresh fade-in.
        /// </summary>
        public void DoneAnim() {
            _animPeriod = AnimPeriod.Init;
            ClearColor();
        }
        /// <summary>
        /// The first call after Init only enters FadeIn and consumes no time. When _elapsed reaches
        /// _duration, FadeIn and FadeOut both switch to FadeDelay, and FadeDelay always leads into
        /// FadeOut. After a fade-out the cycle therefore repeats delay and fade-out until DoneAnim.
        /// On the frame a period ends no window is set, so the last one stays.
        /// </summary>
        public void UpdateAnim(float deltaTime) {
            if (_animPeriod == AnimPeriod.Init) {
                _animPeriod = AnimPeriod.FadeIn;
                _duration = FadeInTime;
                _elapsed = 0f;
                return;
            }
            if (_animPeriod == AnimPeriod.FadeDelay) {
                _elapsed += deltaTime;
                if (_elapsed >= FadeDelay) {
                    _animPeriod = AnimPeriod.FadeOut;
                    _duration = FadeOutTime;
                    _elapsed = 0f;
                }
                return;
            }
            _elapsed += deltaTime;
            if (_elapsed >= _duration) {
                _animPeriod = AnimPeriod.FadeDelay;
                _elapsed = 0f;
                return;
            }
            // Maps elapsed time to a u position. With 20 points, _duration 2 and _elapsed 0.5 the
            // value is 5: fade-in shows 0..5, fade-out shows 5..20.
            var value = _elapsed / _duration * _pointCount;
            if (_animPeriod == AnimPeriod.FadeIn) {
                SetUVRange(0f, value);
            } else {
                SetUVRange(value, _pointCount);
            }
        }
        /// <summary>
        /// Both values are in the mesh's u units, which run from 0 to _pointCount.
        /// </summary>
        private void SetUVRange(float start, float end) {
            _meshRenderer.material.SetFloat(SHADER_PROPERTY_START_UV, start);
            _meshRenderer.material.SetFloat(SHADER_PROPERTY_END_UV, end);
        }
        public void Regenerate(Vector3[] points) {
            _type = PathTypes.None;
            _fadeInTime = null;
            _fadeOutTime = null;
            _animTime = null;
            // GeneratePathPoints also sets _pointCount, which the cleared timing properties read
            // next time.
            var pathPoints = GeneratePathPoints(points);
            var indices = new List<int>();
            // Each group of four vertices, laid out around one resampled point, becomes one quad
            // made of two triangles sharing the 0–2 diagonal.
            for (var i = 0; i < pathPoints.Length; i += 4) {
                indices.Add(i);
                indices.Add(i + 1);
                indices.Add(i + 2);

                indices.Add(i);
                indices.Add(i + 2);
                indices.Add(i + 3);
            }
            var uvs = new Vector2[pathPoints.Length];
            // Quad k spans u from k to k+1 and v from 0 to 1, so u counts quads along the path.
            for (var i = 0; i < uvs.Length; i += 4) {
                var x = i / 4;
                uvs[i]     = new Vector2(x,     0f);
                uvs[i + 1] = new Vector2(x,     1f);
                uvs[i + 2] = new Vector2(x + 1, 1f);
                uvs[i + 3] = new Vector2(x + 1, 0f);
            }
            var meshColors = new Color[pathPoints.Length];
            for (var i = 0; i < meshColors.Length; i++) {
                meshColors[i] = new Color(1f, 1f, 1f, 0f);
            }
            var mesh = new Mesh();
            mesh.vertices = pathPoints;
            mesh.uv = uvs;
            mesh.triangles = indices.ToArray();
            mesh.colors = meshColors;
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            // The old mesh is destroyed only after the filter holds the new one.
            _meshFilter.mesh = mesh;
            if (_mesh != null) {
                UnityEngine.Object.Destroy(_mesh);
            }
            _mesh = mesh;
        }
        public void SetType(PathTypes type) {
            if (_type != type) {
                // Skipped when the type is unchanged, so repeated calls cost nothing.
                _meshRenderer.material.SetColor(SHADER_PROPERTY_COLOR, PathHintManager.PathTypeColor[type]);
                _meshRenderer.material.SetTexture(SHADER_PROPERTY_MAINTEX, PathHintManager.PathTypeTexture[type]);
                _type = type;
            }
        }
        public void SetName(string name) {
            _meshFilter.name = PATH_HINT_NAME_PREFIX + name;
        }
        private void ClearColor() {
            SetUVRange(0f, 0f);
        }
        private Vector3[] GeneratePathPoints(Vector3[] points) {
            // The points pass through a 5-point smoothing, three inserted points per segment, a
            // 7-point average, then resampling at POINTS_DISTANCE. Each stage indexes points[1],
            // so at least two input points are needed.
            var equidistantPoints = EquidistantPointsGeneration(AdditionalPointsSmoothing(AdditionalPointsGeneration(TargetPointsSmoothing(points))));
            _pointCount = equidistantPoints.Count;
            var pathPoints = new Vector3[_pointCount * 4];
            var i = 0;
            foreach (var equidistantPoint in equidistantPoints) {
                var point = equidistantPoint.Key;
                var forward = equidistantPoint.Value;
                // Cross(up, forward) gives a horizontal side vector. Crossing forward with it
                // yields an axis perpendicular to both, so rotations about it stay in the plane of
                // forward and side, making the quad flat.
                var up = Vector3.Cross(forward, Vector3.Cross(Vector3.up, forward));
                var pathPointRadius = PathHintManager.POINTS_SIZE;
                // The length of POINTS_SIZE's x/y pair is used as the distance from the point to
                // each corner.
                var radius = Mathf.Sqrt(pathPointRadius.x * pathPointRadius.x + pathPointRadius.y * pathPointRadius.y);
                for (var j = 0; j < 4; j++) {
                    // Summing directions rotated by consecutive 90° steps (90+180, 180+270,
                    // 270+360, 360+450) gives the four diagonals in turn. The corners therefore
                    // come out in order around the point, matching the winding used in Regenerate.
                    var p1 = RotateVector(forward, up, 90 * (j + 1));
                    var p2 = RotateVector(forward, up, 90 * (j + 2));
                    pathPoints[i++] = FindPoint(point, p1 + p2, radius);
                }
            }
            return pathPoints;
        }
        private Vector3[] TargetPointsSmoothing(Vector3[] points) {
            var extendedPoints = new List<Vector3>(points);
            // Two extrapolated points before the start and two after the end let the 5-point
            // filter centre on every original point. The output count equals the input count, and
            // y is kept unchanged.
            extendedPoints.InsertRange(0, GetPointsAfter(points[1], points[0], 2, true));
            extendedPoints.AddRange(GetPointsAfter(points[points.Length - 2], points[points.Length - 1], 2, false));
            var smoothedPoints = new List<Vector3>();
            for (var i = 2; i < extendedPoints.Count - 2; i++) {
                var newPoint = Vector3.zero;
                newPoint.x = GetTargetSmoothed(extendedPoints[i - 2].x, extendedPoints[i - 1].x, extendedPoints[i].x,
                                               extendedPoints[i + 1].x, extendedPoints[i + 2].x);
                newPoint.y = extendedPoints[i].y;
                newPoint.z = GetTargetSmoothed(extendedPoints[i - 2].z, extendedPoints[i - 1].z, extendedPoints[i].z,
                                               extendedPoints[i + 1].z, extendedPoints[i + 2].z);
                smoothedPoints.Add(newPoint);
            }
            return smoothedPoints.ToArray();
        }
        private float GetTargetSmoothed(float prev2, float prev1, float cur, float next1, float next2) {
            var lambda = -4f;
            // This equals (10·cur + 4·(prev1+next1) − prev2 − next2) / 16. The weights sum to 16,
            // so a constant run is unchanged: all 1 gives (10+8−2)/16 = 1.
            return (-10f * cur + lambda * (prev1 + next1) + prev2 + next2) / (-16f);
        }
        /// <summary>
        /// n points become 4n−3, because each segment gains points at a quarter, a half and three
        /// quarters of its length; for example, 3 points become 9.
        /// </summary>
        private Vector3[] AdditionalPointsGeneration(Vector3[] points) {
            var newPoints = new List<Vector3>();
            for (var i = 0; i < points.Length; i++) {
                newPoints.Add(points[i]);
                if (i < points.Length - 1) {
                    var direction = (points[i + 1] - points[i]).normalized;
                    var step = (Vector3.Distance(points[i + 1], points[i]) / 4f);
                    for (var j = 0; j < 3; j++) {
                        var newPoint = points[i] + direction * step * (j + 1);
                        newPoints.Add(newPoint);
                    }
                }
            }
            return newPoints.ToArray();
        }
        private Vector3[] AdditionalPointsSmoothing(Vector3[] points) {
            var newPoints = new List<Vector3>(points);
            var addCount = 3;
            // Uses the same padding as TargetPointsSmoothing but with three points per end,
            // feeding a centred 7-point average of x and z.
            newPoints.InsertRange(0, GetPointsAfter(points[1], points[0], addCount, true));
            newPoints.AddRange(GetPointsAfter(points[points.Length - 2], points[points.Length - 1], addCount, false));
            var totalCount = addCount * 2 + 1;
            var smoothedPoints = new List<Vector3>();
            for (var i = addCount; i < newPoints.Count - addCount; i++) {
                var tempPoints = newPoints.GetRange(i - addCount, totalCount);
                var newPoint = Vector3.zero;
                newPoint.x = GetAdditionalSmoothed(tempPoints.Select(v => v.x).ToArray());
                newPoint.y = newPoints[i].y;
                newPoint.z = GetAdditionalSmoothed(tempPoints.Select(v => v.z).ToArray());
                smoothedPoints.Add(newPoint);
            }
            return smoothedPoints.ToArray();
        }
        private float GetAdditionalSmoothed(float[] points) {
            var result = 0f;
            for (var i = 0; i < points.Length; i++) {
                result += points[i];
            }
            return result / points.Length;
        }
        /// <summary>
        /// Keys are positions and values are forward directions. cutLength is the distance walked
        /// since the last placed point. With spacing 1 and two segments of 0.6, the first segment
        /// adds nothing (cut 0.6), the second places a point 0.4 in (cut 0.2), and the tail adds
        /// one 0.8 past the end. Dictionary.Add throws if a position repeats.
        /// </summary>
        private Dictionary<Vector3, Vector3> EquidistantPointsGeneration(Vector3[] points) {
            var result = new Dictionary<Vector3, Vector3>();
            result.Add(points[0], points[1] - points[0]);
            var cutLength = 0f;
            for (var i = 0; i < points.Length; i++) {
                if (i < points.Length - 1) {
                    var distance = Vector3.Distance(points[i], points[i + 1]);
                    var pointCount = (int)((distance + cutLength) / PathHintManager.POINTS_DISTANCE);
                    if (pointCount > 0) {
                        var direction = points[i + 1] - points[i];
                        var firstLength = PathHintManager.POINTS_DISTANCE - cutLength;
                        for (var j = 0; j < pointCount; j++) {
                            result.Add(FindPoint(points[i], direction, firstLength), direction);
                            firstLength += PathHintManager.POINTS_DISTANCE;
                        }
                        cutLength += distance - (PathHintManager.POINTS_DISTANCE * pointCount);
                    } else {
                        cutLength += distance;
                    }
                } else if (cutLength > 0f) {
                    var direction = points[i] - points[i - 1];
                    result.Add(FindPoint(points[i], direction, PathHintManager.POINTS_DISTANCE - cutLength), direction);
                }
            }
            return result;
        }
        /// <summary>
        /// The angle is in degrees about up, applied to the normalized direction.
        /// </summary>
        private Vector3 RotateVector(Vector3 direction, Vector3 up, float rotateAngle) {
            var rotate = Quaternion.AngleAxis(rotateAngle, up);
            var result = rotate * direction.normalized;
            return result;
        }
        private Vector3 GetVectorEndPoint(Vector3 start, Vector3 direction, Vector3 up, float rotateAngle, float length) {
            var rotate = Quaternion.AngleAxis(rotateAngle, up);
            var direction2 = rotate * direction.normalized;
            var result = FindPoint(start, direction2, length);
            return result;
        }
        /// <summary>
        /// The direction is normalized, so only distance sets the offset; a zero vector yields
        /// start.
        /// </summary>
        private Vector3 FindPoint(Vector3 start, Vector3 direction, float distance) {
            return start + direction.normalized * distance;
        }
        /// <summary>
        /// Returns count points continuing the line from point1 through point2 beyond point2,
        /// spaced by their distance. With reverse they come farthest first, so they can be
        /// prepended in path order: point1 1 and point2 0 give −1, −2, reversed to −2, −1.
        /// </summary>
        private Vector3[] GetPointsAfter(Vector3 point1, Vector3 point2, int count, bool reverse) {
            var direction = point2 - point1;
            var distance = Vector3.Distance(point2, point1);
            var result = new List<Vector3>();
            for (var i = 0; i < count; i++) {
                result.Add(FindPoint(point2, direction, distance * (i + 1)));
            }
            if (reverse) {
                result.Reverse();
            }
            return result.ToArray();
        }
        private void SetAlpha(MeshRenderer renderer, float alpha) {
            // Changes only the alpha of _TintColor, and does nothing when the material lacks that
            // property.
            if (renderer.material.HasProperty("_TintColor")) {
                var color = renderer.material.GetColor("_TintColor");
                color.a = alpha;
                renderer.material.SetColor("_TintColor", color);
            }
        }
    }
}
