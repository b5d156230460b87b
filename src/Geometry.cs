/*
 * Stateless vector, rotation, interpolation, rectangle and raycast helpers. The scale helpers read
 * accumulated hierarchy scale from GoFamily.GetRootScale. The interpolation helpers build on
 * GetLerp, which maps a value to its fraction between two bounds, and reshape that fraction into
 * easing curves. The raycast helpers wrap Physics.RaycastAll and return hits sorted nearest first.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

class Geometry
{
				/// <summary>
				/// Maps each Euler angle from 0..360 into -180..180, so 270 becomes -90 and small
				/// negative rotations read as small numbers.
				/// </summary>
				public static Vector3 GetEulers(Quaternion q) {
								Vector3 euler = q.eulerAngles;
								if (euler.x > 180) { euler.x = euler.x - 360; }
								if (euler.y > 180) { euler.y = euler.y - 360; }
								if (euler.z > 180) { euler.z = euler.z - 360; }
								return euler;
				}
				/// <summary>
				/// Rotates v a quarter turn in the XZ plane and keeps y: (1,0,0) becomes (0,0,1),
				/// while GetRightXZOrtho gives (0,0,-1).
				/// </summary>
				public static Vector3 GetLeftXZOrtho(Vector3 v)
				{
								return new Vector3 {
												x = -v.z,
												y = v.y,
												z = v.x
								};
				}
				public static Vector3 GetRightXZOrtho(Vector3 v)
				{
								return new Vector3 {
												x = v.z,
												y = v.y,
												z = -v.x,
								};
				}

				/// <summary>
				/// Compares only where each rotation points its forward axis, so roll about that
				/// axis is ignored.
				/// </summary>
				public static Quaternion FromTo(Quaternion qA, Quaternion qB) {
								return Quaternion.FromToRotation(qA * Vector3.forward, qB * Vector3.forward);
				}
				public static Vector3 FromToEulers(Quaternion qA, Quaternion qB) {
								return GetEulers(FromTo(qA, qB));
				}

				/// <summary>
				/// Sets the child's scale to its accumulated hierarchy scale, then multiplies its
				/// local position by the parent's accumulated scale.
				/// </summary>
				public static void ScaleChild(GameObject parent, GameObject child)
				{
								ScaleAttached(child);
								ScalePosition(parent, child);
				}

				/// <summary>
				/// GetRootScale includes the child's own localScale, so a child of scale 2 under a
				/// parent of scale 3 ends at 6.
				/// </summary>
				public static void ScaleAttached(GameObject child) {
								child.transform.localScale = GoFamily.GetRootScale(child);
				}

				public static void ScaleUnattached(GameObject futureParent, GameObject child) {
								Vector3 newscale = child.transform.localScale;
								newscale.Scale(GoFamily.GetRootScale(futureParent));
								child.transform.localScale = newscale;
				}

				public static void ScalePosition(GameObject parent, GameObject child)
				{
								Vector3 scale = GoFamily.GetRootScale(parent);
								Vector3 position = child.transform.localPosition;
								position.Scale(scale);
								child.transform.localPosition = position;
				}

				public static void PointForwardAt(Transform transform, Vector3 position)
				{
								Vector3 vDiff = position - transform.position;
								Quaternion q = Quaternion.FromToRotation(Vector3.forward, vDiff);
								transform.rotation = q;
				}

				/// <summary>
				/// Caps the step at velocity * time: with velocity 2 and time 0.5, a target 4 units
				/// away yields a length-1 vector toward it, and a nearer target is returned whole.
				/// </summary>
				public static Vector3 VectorToTarget(Vector3 position, Vector3 target, float velocity, float time)
				{
								Vector3 vectorFull = target - position;
								float maxLength = velocity * time;
								float actLength = vectorFull.magnitude;
								if (maxLength > actLength)
												return vectorFull;
								return vectorFull * maxLength / actLength;
				}

				/// <summary>
				/// Uniform rather than normal: returns a value in -perturbation..perturbation, and
				/// exactly 0 when perturbation is 0.
				/// </summary>
				public static float NormalPerturb(float perturbation)
				{
								if (perturbation == 0)
												return 0;
								return Random.Range(-perturbation, perturbation);
				}

				/// <summary>
				/// Projection parameter of va onto vb, 0 at vb's start and 1 at its tip; for
				/// example, va (1,1) on vb (2,0) gives 0.5.
				/// </summary>
				public static float GetT(Vector2 va, Vector2 vb) {
								return Vector2.Dot(va, vb) / Vector2.Dot(vb, vb);
				}
				/// <summary>
				/// Returns the vector from the closest point on the segment 0..vLine to va, clamped
				/// to the endpoints: t&lt;0 uses the origin and t&gt;1 the tip.
				/// </summary>
				public static Vector2 GetVectorToSegment(Vector2 va, Vector2 vLine)
				{
								float t = GetT(va, vLine);
								if (t < 0) {
												return va;
								} else if (t > 1) {
												return va - vLine;
								}
								Vector2 sub = vLine * t;
								return va - sub;
				}
				public static Vector2 GetVectorToLine(Vector2 va, Vector2 vLine)
				{
								float t = GetT(va, vLine);
								Vector2 sub = vLine * t;
								return va - sub;
				}
				public static float GetT(Vector3 va, Vector3 vb) {
								return Vector3.Dot(va, vb) / Vector3.Dot(vb, vb);
				}
				/// <summary>
				/// Clamps t like the 2D version but returns sub - va, so the result points from va
				/// to the closest segment point, the opposite sign of the 2D overload.
				/// </summary>
				public static Vector3 GetVectorToSegment(Vector3 va, Vector3 vLine) {
								float t = GetT(va, vLine);
								if (t < 0) {
												t = 0;
								} else if (t > 1) {
												t = 1;
								}
								Vector3 sub = vLine * t;
								return sub - va;
				}
				public static Vector3 GetVectorToLine(Vector3 va, Vector3 vLine) {
								float t = GetT(va, vLine);
								Vector3 sub = vLine * t;
								return va - sub;
				}

				/// <summary>
				/// Fraction of mid between begin and end, unclamped; begin equal to end returns 0
				/// instead of dividing.
				/// </summary>
				public static float GetLerp(float begin, float end, float mid)
				{
								if (end == begin) {
												return 0;
								}
								return (mid - begin) / (end - begin);
				}

				/// <summary>
				/// Triangle wave, 0 at begin, 1 halfway and 0 at end: a fraction of 0.75 folds to
				/// 0.25 and doubles to 0.5.
				/// </summary>
				public static float GetLerpHalfway(float begin, float end, float now)
				{
								float t = GetLerp(begin, end, now);
								if (t > 0.5) { t = 1 - t; }
								t = t * 2;
								return t;
				}

				public static float GetLerpHalfwaySin(float begin, float end, float now)
				{
								float t = GetLerp(begin, end, now);
								return Mathf.Sin(t * Mathf.PI);
				}

				public static float GetLerpHalfwayCos(float begin, float end, float now) {
								float t = GetLerp(begin, end, now);
								return GetLerpHalfwayCos(t);
				}

				/// <summary>
				/// Gives the same 0-1-0 shape as the sine version: t 0 gives (cos(-pi)+1)/2 = 0, t
				/// 0.5 gives 1 and t 1 gives 0.
				/// </summary>
				public static float GetLerpHalfwayCos(float t) {
								return (Mathf.Cos((t - .5f) * 2 * Mathf.PI) + 1) / 2;
				}

				/// <summary>
				/// Ease-in-out from 0 to 1: t of 0, 0.5 and 1 give 0, 0.5 and 1, with flat ends.
				/// </summary>
				public static float GetLerpCos(float begin, float end, float now) {
								float t = GetLerp(begin, end, now);
								return (-Mathf.Cos(t * Mathf.PI) + 1) / 2;
				}

				public static float GetLerpCos(float t) {
								return (-Mathf.Cos(t * Mathf.PI) + 1) / 2;
				}

				/// <summary>
				/// Steep logistic around the midpoint: t 0.5 gives 0.5, t 0 about 0.0055 and t 1
				/// about 0.9945, so the ends come near 0 and 1 but do not reach them.
				/// </summary>
				public static float GetLerpSigmoid(float begin, float end, float now) {
								float t = GetLerp(begin, end, now);
								float steepness  = 15;
								return 1 / (1 + Mathf.Pow(2, -steepness * (t - .5f)));
				}

				public static float DoLerp(float begin, float end, float t) {
								return (1 - t) * begin + t * end;
				}

				public static Vector3 GetQuadraticSpline(Vector3 a, Vector3 b, Vector3 c, float t) {
								float invt = 1 -t;
								return invt * invt * a + 2 * invt * t * b + t * t * c;
				}

				/// <summary>
				/// The center scales by the separate X and Y factors in both modes; only the size
				/// switches to the smaller factor when retainAspect is set. Example: nominal
				/// 100x100 to actual 200x100 moves center (50,50) to (100,50), and with aspect kept
				/// a 10x10 rect stays 10x10.
				/// </summary>
				public static Rect ScaleRectangle(Rect r,
				                                  float nominalScreenWidth, float nominalScreenHeight,
				                                  float screenWidth, float screenHeight,
				                                  bool retainAspect)
				{
								Vector2 oldCenter = new Vector2(r.xMin + r.width / 2, r.yMin + r.height / 2);
								float rescaleX = screenWidth / nominalScreenWidth;
								float rescaleY = screenHeight / nominalScreenHeight;
								float reScaleWidth;
								float reScaleHeight;
								if (retainAspect) {
												float min = Mathf.Min(rescaleX, rescaleY);
												reScaleWidth = min;
												reScaleHeight = min;
								} else {
												reScaleWidth = rescaleX;
												reScaleHeight = rescaleY;
								}
								Vector2 newCenter = new Vector2(oldCenter.x * rescaleX, oldCenter.y * rescaleY);
								float finalWidth = r.width * reScaleWidth;
								float finalHeight = r.height * reScaleHeight;
								float finalMinX = newCenter.x - finalWidth / 2;
								float finalMinY = newCenter.y - finalHeight / 2;
								return new Rect(finalMinX, finalMinY, finalWidth, finalHeight);
				}

				public static void GetCenter(Rect r, out float cx, out float cy) {
								cx = r.xMin + r.width / 2;
								cy = r.yMin + r.height / 2;
				}

				public static Rect CreateSquare(Vector2 c, float radius) {
								return new Rect(c.x - radius, c.y - radius, radius * 2, radius * 2);
				}

				public static Vector2 GetCenter2(Rect r) {
								float cx = r.xMin + r.width / 2;
								float cy = r.yMin + r.height / 2;
								return new Vector2(cx, cy);
				}

				class RaycastHitComparer : IComparer<RaycastHit>{
						public int Compare(RaycastHit x, RaycastHit y) {
								if (x.distance > y.distance) { return 1; }
								if (x.distance < y.distance) { return -1; }
								return 0;
						}
				}

				/// <summary>
				/// ~0 selects every layer; triggers are excluded unless requested.
				/// </summary>
				public static List<RaycastHit> GetRaycastHits(Vector3 origin, Vector3 direction, float distance) {
								return GetRaycastHits(origin, direction, distance, ~0);
				}
				public static List<RaycastHit> GetRaycastHits(Vector3 origin, Vector3 direction, float distance, int layerMask) {
								return GetRaycastHits(origin, direction, distance, layerMask, false);
				}
				public static List<RaycastHit> GetRaycastHits(Vector3 origin, Vector3 direction, float distance, int layerMask, bool includeTriggers) {
								RaycastHit[] hits = Physics.RaycastAll(origin, direction, distance, layerMask);
								List<RaycastHit> list = new List<RaycastHit>();
								for (int i = 0; i < hits.Length; i++) {
												RaycastHit hit = hits[i];
												if (includeTriggers || !hit.collider.isTrigger) {
																list.Add(hit);
												}
								}
								// RaycastAll gives no order guarantee, so hits are sorted by
								// ascending distance and index 0 is the closest.
								list.Sort(new RaycastHitComparer());
								return list;
				}
}
