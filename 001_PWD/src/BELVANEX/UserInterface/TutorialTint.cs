/*
 * An NGUI widget that darkens the screen outside a rectangular hole, which is its own drawing
 * rectangle, or over the whole screen when set to Filled. OnFill builds the geometry from
 * GetScreenBounds and drawingDimensions. The circle and square child textures copy the widget's
 * size and color whenever it is marked changed. SetupColliders gives the strips around the hole
 * their own colliders, and can add one over the hole. OnUpdate marks the widget changed on every
 * frame.
 */
using System;
using UnityEngine;
using PWD.UserInterface;

namespace BELVANEX.UserInterface {
	[ExecuteInEditMode]
	public class TutorialTint : UIWidget {
		private TintType _type = TintType.Square;

		/// <summary>
		/// At most one child shape is active: Circle shows the circle, Square the square, and
		/// Filled turns both off.
		/// </summary>
		public TintType Type {
			set {
				_type = value;
				_subordinateCircle.gameObject.SetActive(_type == TintType.Circle && !(_type == TintType.Filled));
				_subordinateSquare.gameObject.SetActive(_type == TintType.Square && !(_type == TintType.Filled));
			}
		}

		[HideInInspector]
		[SerializeField]
		private Texture mTexture;
		[HideInInspector]
		[SerializeField]
		private Material mMat;
		[HideInInspector]
		[SerializeField]
		private Shader mShader;
		/// <summary>
		/// Fill emits this many quads of four vertices each, 16 vertices in total.
		/// </summary>
		private const int MaxSegments = 4;

		[SerializeField]
		private UITexture _subordinateCircle;

		[SerializeField]
		private UITexture _subordinateSquare;

		[SerializeField]
		private BoxCollider2D _collider0;
		[SerializeField]
		private BoxCollider2D _collider1;
		[SerializeField]
		private BoxCollider2D _collider2;
		[SerializeField]
		private BoxCollider2D _collider3;
		[SerializeField]
		private BoxCollider2D _colliderCenter;


		protected override void OnInit() {
			base.OnInit();
			UpdateSubordinates();
			GetBorderColliders();
		}

		/// <summary>
		/// The order is upper, lower, left, right, matching the rects built in SetupColliders.
		/// Index 0 is also the collider SetupCollidersSolid uses.
		/// </summary>
		protected BoxCollider2D[] GetBorderColliders() {
			return new BoxCollider2D[] { _collider0, _collider1, _collider2, _collider3 };
		}

		private void UpdateSubordinates() {
			UpdateSubordinate(_subordinateCircle);
            UpdateSubordinate(_subordinateSquare);
        }

		private void UpdateSubordinate(UITexture subordinate) {
			// A missing or disabled child is skipped. An enabled child copies size and color, but
			// its alpha is then forced back to 1.
			if (subordinate == null || !subordinate.enabled)
				return;
			subordinate.width = this.width;
			subordinate.height = this.height;
			subordinate.color = this.color;
			subordinate.alpha = 1;

		}

		public override void MarkAsChanged() {
			base.MarkAsChanged();
			UpdateSubordinates();
		}

		public override void Invalidate(bool includeChildren) {
			base.Invalidate(includeChildren);
			UpdateSubordinates();
		}

		/// <summary>
		/// The texture comes from mTexture first, then from the material. With neither, OnFill
		/// draws nothing.
		/// </summary>
		public override Texture mainTexture {
			get {
				if (mTexture != null)
					return mTexture;
				if (mMat != null)
					return mMat.mainTexture;
				return null;
			}

			set {
				if (mTexture != value) {
					// When this widget is alone in its draw call and has no material, the draw
					// call is updated in place. Otherwise the widget leaves its panel and is
					// rebuilt.
					if (drawCall != null && drawCall.widgetCount == 1 && mMat == null) {
						mTexture = value;
						drawCall.mainTexture = value;
					}
					else {
						RemoveFromPanel();
						mTexture = value;
						MarkAsChanged();
					}
				}
			}
		}

		public override Material material {
			get { return mMat; }

			set {
				if (mMat != value) {
					RemoveFromPanel();
					// The cleared shader is looked up again as the default if the material is
					// later removed.
					mShader = null;
					mMat = value;
					MarkAsChanged();
				}
			}
		}

		public override Shader shader {
			get {
				if (mMat != null) {
					return mMat.shader;
				}
				if (mShader == null) {
					mShader = Shader.Find("Unlit/Transparent Colored");
				}
				return mShader;
			}

			set {
				if (mShader != value) {
					if (drawCall != null && drawCall.widgetCount == 1 && mMat == null) {
						mShader = value;
						drawCall.shader = value;
					}
					else {
						RemoveFromPanel();
						mShader = value;
						mMat = null;
						MarkAsChanged();
					}
				}
			}
		}

        protected override void OnUpdate() {
            base.OnUpdate();
            // Marking the widget changed every frame rebuilds its geometry, so the tint follows
            // screen size and transform changes.
            MarkAsChanged();
        }

        /// <summary>
        /// The quads cover the screen outside the hole without overlapping: a full-height left
        /// strip, a bottom strip from the hole's left edge to the screen's right edge, a right
        /// strip from the hole's bottom to the screen top, and a top strip only as wide as the
        /// hole.
        /// </summary>
        protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
            var tldDim = drawingDimensions;
            var tldBounds = GetScreenBounds();
            var col = (Color32)color;
            verts.Add(new Vector3(tldBounds.x, tldBounds.y));
            verts.Add(new Vector3(tldBounds.x, tldBounds.w));
            verts.Add(new Vector3(tldDim.x, tldBounds.w));
            verts.Add(new Vector3(tldDim.x, tldBounds.y));
            verts.Add(new Vector3(tldDim.x, tldBounds.y));
            verts.Add(new Vector3(tldDim.x, tldDim.y));
            verts.Add(new Vector3(tldBounds.z, tldDim.y));
            verts.Add(new Vector3(tldBounds.z, tldBounds.y));
            verts.Add(new Vector3(tldDim.z, tldDim.y));
            verts.Add(new Vector3(tldDim.z, tldBounds.w));
            verts.Add(new Vector3(tldBounds.z, tldBounds.w));
            verts.Add(new Vector3(tldBounds.z, tldDim.y));
            verts.Add(new Vector3(tldDim.x, tldDim.w));
            verts.Add(new Vector3(tldDim.x, tldBounds.w));
            verts.Add(new Vector3(tldDim.z, tldBounds.w));
            verts.Add(new Vector3(tldDim.z, tldDim.w));
            // Four colors and four uvs are added per quad, so they stay aligned with the 16
            // vertices.
            for (var i = 0; i < MaxSegments; i++) {
                cols.Add(col);
                cols.Add(col);
                cols.Add(col);
                cols.Add(col);
                uvs.Add(new Vector2(0, 0));
                uvs.Add(new Vector2(1, 0));
                uvs.Add(new Vector2(0, 1));
                uvs.Add(new Vector2(1, 1));
            }
        }

        protected void FillSolid(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
			var bounds = GetScreenBounds();
			var col = (Color32)color;
			verts.Add(new Vector3(bounds.x, bounds.y));
			verts.Add(new Vector3(bounds.x, bounds.w));
			verts.Add(new Vector3(bounds.z, bounds.w));
			verts.Add(new Vector3(bounds.z, bounds.y));
			cols.Add(col);
			cols.Add(col);
			cols.Add(col);
			cols.Add(col);
			uvs.Add(new Vector2(0, 0));
			uvs.Add(new Vector2(1, 0));
			uvs.Add(new Vector2(0, 1));
			uvs.Add(new Vector2(1, 1));
		}

		/// <summary>
		/// Only the first border collider is set, covering the whole screen rectangle. The other
		/// colliders keep their previous state.
		/// </summary>
		public void SetupCollidersSolid() {
			var screenRect = GetScreenBounds();
			var rect = new Rect { xMin = screenRect.x, xMax = screenRect.z, yMin = screenRect.y, yMax = screenRect.w };

            var colliders = GetBorderColliders();
            colliders[0].enabled = true;
            colliders[0].offset = new Vector2(rect.center.x, rect.center.y);
            colliders[0].size = new Vector2(rect.width, rect.height);
        }

        public void SetupColliders(bool enableCenter) {
            var screenRect = GetScreenBounds();
            // Unlike Fill, the upper and lower rects span the full screen width and the left and
            // right rects the full height, so the collider rects overlap at the corners.
            var rects = new[] {
                // Upper
                new Rect { xMin = screenRect.x, xMax = screenRect.z, yMin = drawingDimensions.w, yMax = screenRect.w },
                // Lower
                new Rect { xMin = screenRect.x, xMax = screenRect.z, yMin = screenRect.y, yMax = drawingDimensions.y },
                // Left
                new Rect { xMin = screenRect.x, xMax = drawingDimensions.x, yMin = screenRect.y, yMax = screenRect.w },
                // Right
                new Rect { xMin = drawingDimensions.z, xMax = screenRect.z, yMin = screenRect.y, yMax = screenRect.w}
            };

            var colliders = GetBorderColliders();
            for (var i = 0; i != 4; i++) {
                var offset = new Vector2(rects[i].center.x, rects[i].center.y);
                var size = new Vector2(rects[i].width, rects[i].height);
                // A strip less than one unit thick, such as when the hole touches a screen edge,
                // gets its collider disabled instead of a zero-size one.
                if (size.x < 1 || size.y < 1) {
                    colliders[i].enabled = false;
                    continue;
                }
                colliders[i].enabled = true;
                colliders[i].offset = offset;
                colliders[i].size = new Vector2(rects[i].width, rects[i].height);
            }

            if (enableCenter) {
                _colliderCenter.enabled = true;
				var size = new Vector2(drawingDimensions.z - drawingDimensions.x, drawingDimensions.w - drawingDimensions.y);
                // The center is the hole's lower-left corner plus half its size.
                _colliderCenter.offset = new Vector2(drawingDimensions.x, drawingDimensions.y) + size * 0.5f;
                _colliderCenter.size = size;
            }
            else {
                _colliderCenter.enabled = false;
            }
        }

        /// <summary>
        /// Returns the screen, widened by 10 pixels in each dimension, in this widget's local space
        /// as (xMin, yMin, xMax, yMax). Pixels are scaled by the root's adjustment, times 1.3 when
        /// the aspect needs adjusting, and halved around the center. The local position is then
        /// subtracted and the result divided by the scale. For example, a 1910×1070 screen with
        /// adjustment 1, and the widget at the origin with scale 1, gives (-960, -540, 960, 540).
        /// </summary>
        private Vector4 GetScreenBounds() {
            var pixelsAdjustment = root.pixelSizeAdjustment;
            if (Ui.IsNeedToAdjustAspect) {
                pixelsAdjustment *= 1.3f;
            }
            var size = new Vector2((Screen.width + 10) * pixelsAdjustment * 0.5f, (Screen.height + 10) * pixelsAdjustment * 0.5f);
            return new Vector4((-size.x - mTrans.localPosition.x) / mTrans.localScale.x, (-size.y - mTrans.localPosition.y) / mTrans.localScale.y,
                (size.x - mTrans.localPosition.x) / mTrans.localScale.x, (size.y - mTrans.localPosition.y) / mTrans.localScale.y);
        }

        public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
            // Filled draws one quad over the whole screen, and the other types draw the four
            // strips around the hole.
            var tex = mainTexture;
            if (tex == null) return;
			if (_type == TintType.Filled)
				FillSolid(verts, uvs, cols);
			else
				Fill(verts, uvs, cols);

        }
	}
}
