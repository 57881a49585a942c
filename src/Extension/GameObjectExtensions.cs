/*
 * Static extension methods that read and change a GameObject's Transform and the NGUI components
 * on it (widgets, sprites, labels, inputs, scroll views, panels, wrap contents) in a single call,
 * including from Lua through LuaInterface.LuaFunction parameters. Methods that touch a component
 * look it up with GetComponent at call time, and the class keeps no state of its own. Some methods
 * return quietly when the component is missing, while others dereference it directly and throw a
 * NullReferenceException, so callers must know which kind they use. Atlas switching loads prefabs
 * through ExtensionUtil.GetResManager().LoadPrefab. Lua callbacks are wrapped as delegates built
 * from LuaFunction.Call, so they can be registered, replaced or removed on NGUI events.
 */
using UnityEngine;

namespace Extension
{
    /// <summary>
    /// Methods that take "this GameObject go" are called as go.Method(...). CreateChild,
    /// GetAtlasSpriteNames and the click-callback pair take no receiver and are called on the class
    /// itself.
    /// </summary>
    public static class GameObjectExtensions
    {
        #region Transform
        /// <summary>
        /// 设定本地坐标X
        /// </summary>
        public static void SetLocalPositionX(this GameObject go, float x)
        {
            // Vector3 is a struct, so localPosition returns a copy. The copy is edited and then
            // written back, because assigning pos.x alone would not move the object.
            Vector3 pos = go.transform.localPosition;
            pos.x = x;
            go.transform.localPosition = pos;
        }

        /// <summary>
        /// 设定本地坐标Y
        /// </summary>
        public static void SetLocalPositionY(this GameObject go, float y)
        {
            // Same copy-edit-write pattern as SetLocalPositionX; only y changes, and x and z keep
            // their current values.
            Vector3 pos = go.transform.localPosition;
            pos.y = y;
            go.transform.localPosition = pos;
        }

        /// <summary>
        /// 设定本地坐标
        /// </summary>
        public static void SetLocalPosition(this GameObject go, Vector3 pos)
        {
            go.transform.localPosition = pos;
        }

        public static void SetLocalPosition(this GameObject go, GameObject target)
        {
            // Copies the target's local coordinates, not its world position, so the two objects
            // only coincide on screen when they share the same parent space.
            go.transform.localPosition = target.transform.localPosition;
        }

        /// <summary>
        /// 获取本地坐标
        /// </summary>
        public static Vector3 GetLocalPosition(this GameObject go)
        {
            return go.transform.localPosition;
        }

        public static Vector3 GetPosition(this GameObject go)
        {
            return go.transform.position;
        }

        /// <summary>
        /// 设定世界坐标
        /// </summary>
        public static void SetPosition(this GameObject go, Vector3 pos)
        {
            go.transform.position = pos;
        }

        /// <summary>
        /// 设定本地角度
        /// </summary>
        public static void SetLocalEulerAngles(this GameObject go, Vector3 eulerAngle)
        {
            go.transform.localEulerAngles = eulerAngle;
        }

        /// <summary>
        /// 获取本地角度
        /// </summary>
        public static Vector3 GetLocalEulerAngles(this GameObject go)
        {
            return go.transform.localEulerAngles;
        }

        /// <summary>
        /// 设定世界角度
        /// </summary>
        public static void SetEulerAngles(this GameObject go, Vector3 eulerAngle)
        {
            // Rotation is set in world space, so the resulting localEulerAngles depend on the
            // parent's rotation.
            go.transform.eulerAngles = eulerAngle;
        }

        public static void SetLocalScale(this GameObject go, Vector3 scale)
        {
            go.transform.localScale = scale;
        }

        public static Vector3 GetLocalScale(this GameObject go)
        {
            return go.transform.localScale;
        }

        public static void SetActiveSafe(this GameObject go, bool active)
        {
            // Unity's overloaded == also reports destroyed objects as null, so a destroyed object
            // is skipped here instead of throwing.
            if (go == null)
                return;

            go.SetActive(active);
        }

        /// <summary>
        /// z 轴控制可见性
        /// </summary>
        public static void SetVisible(this GameObject go, bool visible)
        {
            // Visibility is encoded only in local z: 0 when visible and 100000 when hidden, with x
            // and y kept. Showing again always resets z to 0, so any earlier z value is lost.
            Vector3 pos = go.transform.localPosition;
            pos.z = visible ? 0 : 100000;
            go.transform.localPosition = pos;
        }

        public static bool IsVisible(this GameObject go)
        {
            // Any local z below 10000 counts as visible. An object hidden by SetVisible(false) (z
            // = 100000) reads false, while z = 0 or any negative z reads true.
            return go.transform.localPosition.z < 10000f;
        }

        public static Vector3 TransformPoint(this GameObject go, Vector3 pos)
        {
            // Converts a point from this object's local space to world space, applying the
            // position, rotation and scale of the whole parent chain.
            return go.transform.TransformPoint(pos);
        }

        public static Vector3 InverseTransformPoint(this GameObject go, Vector3 pos)
        {
            // Inverse of TransformPoint: takes a world-space point and returns it in this object's
            // local space.
            return go.transform.InverseTransformPoint(pos);
        }

        public static void CopyTransformFrom(this GameObject go, GameObject target)
        {
            // Copies local position, rotation and scale, so world placement matches the target
            // only when both share the same parent space. Rotation is copied as Euler angles,
            // which Unity converts back to a quaternion.
            Transform self = go.transform;
            Transform targetTran = target.transform;

            self.localPosition = targetTran.localPosition;
            self.localEulerAngles = targetTran.localEulerAngles;
            self.localScale = targetTran.localScale;
        }

        public static GameObject FindChild(this GameObject go, string subnode)
        {
            // Transform.Find searches direct children and accepts a slash-separated path such as
            // "a/b". It returns null when nothing matches, and that is passed on as a null
            // GameObject.
            var tf = go.transform.Find(subnode);
            if (tf != null)
                return tf.gameObject;

            return null;
        }

        public static GameObject FindChild(this GameObject go, int index)
        {
            // index must lie in 0..childCount-1, because GetChild throws for any other value.
            var tf = go.transform.GetChild(index);
            if (tf != null)
                return tf.gameObject;

            return null;
        }

        public static GameObject FindSibling(this GameObject go, string subnode)
        {
            // Searches the parent's children, so the result can be this object itself if its own
            // name matches. go must have a parent: a root object's parent is null and the call
            // would throw.
            var tf = go.transform.parent.Find(subnode);
            if (tf != null)
                return tf.gameObject;

            return null;
        }

        public static int GetChildCount(this GameObject go)
        {
            return go.transform.childCount;
        }

        /// <summary>
        /// 启用、禁用脚本
        /// </summary>
        public static void SetScriptEnabled(this GameObject go, bool enable)
        {
            // GetComponent<MonoBehaviour> returns a single MonoBehaviour, so when several scripts
            // are attached only that one is toggled. With no script attached, nothing happens.
            var script = go.GetComponent<MonoBehaviour>();
            if (script != null)
            {
                script.enabled = enable;
            }
        }

        public static void SetScriptEnabled(this GameObject go, string scriptName, bool enable)
        {
            // Looks the component up by its type name. If none is found, or the component is not a
            // MonoBehaviour, the as-cast yields null and the call does nothing.
            var script = go.GetComponent(scriptName) as MonoBehaviour;
            if (script != null)
            {
                script.enabled = enable;
            }
        }

        /// <summary>
        /// 启用、禁用碰撞盒
        /// </summary>
        public static void SetBoxColliderEnabled(this GameObject go, bool enable)
        {
            // Only the one BoxCollider returned by GetComponent is toggled; an object without one
            // is left as is.
            var boxCollider = go.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = enable;
            }
        }

        /// <summary>
        /// 添加碰撞盒
        /// </summary>
        public static void AddBoxCollider(this GameObject go, Vector3 size)
        {
            // AddComponent always adds a new collider, so calling this on an object that already
            // has one leaves two. size is given in the object's local units.
            var boxCollider = go.AddComponent<BoxCollider>();
            boxCollider.size = size;
        }

        /// <summary>
        /// 移除碰撞盒
        /// </summary>
        public static void RemoveBoxCollider(this GameObject go)
        {
            var boxCollider = go.GetComponent<BoxCollider>();
            // Destroy is deferred to the end of the current frame, so GetComponent<BoxCollider>
            // can still return this collider until then.
            if (boxCollider != null)
                GameObject.Destroy(boxCollider);
        }

        /// <summary>
        /// 设置父对象
        /// </summary>
        public static void SetParentAndRefresh(this GameObject go, GameObject parent)
        {
            // Assigning transform.parent keeps the world position, rotation and scale, and the
            // local values change to compensate. parent must not be null, since parent.transform
            // is read.
            go.transform.parent = parent.transform;

            // UIRect is the NGUI base of widgets and panels. It is told about the new parent so it
            // can refresh its cached parent and anchor state.
            var anchor = go.GetComponent<UIRect>();
            if (anchor != null)
            {
                anchor.ParentHasChanged();
            }
        }

        /// <summary>
        /// 重置本地坐标、角度和缩放
        /// </summary>
        public static void ResetTransform(this GameObject go)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.eulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public static GameObject Duplicate(this GameObject go)
        {
            // The clone is created under the same parent as the source. Its local position,
            // rotation, scale and layer are then set from the source, so it appears at the same
            // spot as the original.
            GameObject clone = GameObject.Instantiate<GameObject>(go, go.transform.parent);
            clone.transform.localPosition = go.transform.localPosition;
            clone.transform.localRotation = go.transform.localRotation;
            clone.transform.localScale = go.transform.localScale;
            clone.layer = go.layer;
            return clone;
        }

        /// <summary>
        /// 创建游戏对象
        /// </summary>
        public static GameObject CreateChild(GameObject parent, string name)
        {
            // Not an extension method: call it as GameObjectExtensions.CreateChild(parent, name).
            // The nested initializer sets properties on the new object's existing transform in the
            // order written. parent is assigned first, so the zero position, zero rotation and
            // unit scale that follow are local to it. The child therefore lands exactly at the
            // parent's origin and takes the parent's layer.
            return new GameObject(name)
            {
                transform =
                {
                    parent = parent.transform,
                    localPosition = Vector3.zero,
                    localEulerAngles = Vector3.zero,
                    localScale = Vector3.one
                },
                layer = parent.layer
            };
        }

        /// <summary>
        /// Works depth-first. A child that has its own children goes through a recursive call,
        /// which sets that child's layer last; a leaf child is set directly. Example: root A with
        /// child B, which has child C, is set in the order C, then B, then A.
        /// </summary>
        public static void SetLayerRecursive(this GameObject go, int layer)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                if (child == null)
                {
                    continue;
                }

                if (child.childCount > 0)
                {
                    child.gameObject.SetLayerRecursive(layer);
                }
                else
                {
                    child.gameObject.layer = layer;
                }
            }
            go.layer = layer;
        }

        public static void SetSiblingIndex(this GameObject go, int index)
        {
            // index is a position among the children of the same parent; 0 makes this object the
            // first child.
            go.transform.SetSiblingIndex(index);
        }

        public static int GetSiblingIndex(this GameObject go, int index)
        {
            return go.transform.GetSiblingIndex();
        }

        public static void SetWidth(this GameObject go, int width)
        {
            // No null check: an object without a UIWidget throws a NullReferenceException here.
            // The same holds for the other UIWidget accessors down to GetDepth.
            UIWidget widget = go.GetComponent<UIWidget>();
            widget.width = width;
        }

        public static void SetHeight(this GameObject go, int height)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            widget.height = height;
        }

        public static void SetWidgetSize(this GameObject go, int width, int height)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            widget.width = width;
            widget.height = height;
        }

        public static Vector2 GetLocalSize(this GameObject go)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            return widget.localSize;
        }

        public static void SetDepth(this GameObject go, int depth)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            // depth orders widgets within the same panel, and a higher depth draws on top.
            widget.depth = depth;
        }

        public static int GetDepth(this GameObject go)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            return widget.depth;
        }
        #endregion

        #region UIWidget

        public static void SetAlpha(this GameObject go, float alpha)
        {
            // Only an object with a UIWidget is affected, and an object without one is skipped.
            // The cast to UIRect reaches the alpha setter that widgets inherit.
            var rect = go.GetComponent<UIWidget>() as UIRect;
            if (rect != null)
                rect.alpha = alpha;
        }

        public static void SetAnimatedAlpha(this GameObject go, float alpha)
        {
            // AnimatedAlpha is read without a null check, so the object must carry that component.
            var animatedAlpha = go.GetComponent<AnimatedAlpha>();
            animatedAlpha.alpha = alpha;
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        public static void SetColor(this GameObject go, Color color)
        {
            var widget = go.GetComponent<UIWidget>();
            if (widget != null)
                widget.color = color;
        }

        /// <summary>
        /// 设置颜色，16进制字符串
        /// </summary>
        public static void SetColor(this GameObject go, string color)
        {
            UIWidget widget = go.GetComponent<UIWidget>();

            // A missing '#' is added before parsing, so "FF8800" and "#FF8800" give the same
            // color. Any string ColorUtility.TryParseHtmlString rejects sets the widget to
            // Color.white instead of keeping its old color. The widget is dereferenced without a
            // null check.
            color = (!string.IsNullOrEmpty(color) && color[0] == '#') ? color : '#' + color;
            Color colorTemp;
            widget.color = ColorUtility.TryParseHtmlString(color, out colorTemp) ? colorTemp : Color.white;
        }

        /// <summary>
        /// 设置描边颜色
        /// </summary>
        public static void SetEffectColor(this GameObject go, Color color)
        {
            var label = go.GetComponent<UILabel>();
            // The object must have a UILabel; this does the same as SetLabelEffectColor.
            label.effectColor = color;
        }

        /// <summary>
        /// 设置描边颜色，16进制
        /// </summary>
        public static void SetEffectColor(this GameObject go, string colorString)
        {
            // Parsing is left to ExtensionUtil.ParseHtmlColor, and the result goes through the
            // Color overload, so this overload also needs a UILabel on the object.
            Color color = ExtensionUtil.ParseHtmlColor(colorString);
            go.SetEffectColor(color);
        }

        /// <summary>
        /// 显示、隐藏UIWidget
        /// </summary>
        public static void SetWidgetEnabled(this GameObject go, bool enable)
        {
            // Disabling the widget stops it from drawing while the GameObject and its children
            // stay active. Without a UIWidget, nothing happens.
            var widget = go.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.enabled = enable;
            }
        }
        #endregion

        #region UISprite

        /// <summary>
        /// 设置精灵
        /// </summary>
        public static void SetSpriteName(this GameObject go, string spriteName)
        {
            var sprite = go.GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            // MakePixelPerfect runs after the name change so the widget takes the size of the new
            // sprite. The object must have a UISprite.
            sprite.MakePixelPerfect();
        }

        /// <summary>
        /// 获得当前sprite名称
        /// </summary>
        public static string GetSpriteName(this GameObject go)
        {
            var sprite = go.GetComponent<UISprite>();
            return sprite.spriteName;
        }

        /// <summary>
        /// 设置精灵
        /// </summary>
        public static void SetSpriteName(this GameObject go, string spriteName, bool isPerfect)
        {
            // Same as the two-argument overload, except the resize happens only when isPerfect is
            // true, so a caller can keep a fixed layout size.
            var sprite = go.GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            if (isPerfect)
            {
                sprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// 设置精灵
        /// </summary>
        public static void SetSpriteName(this GameObject go, string atlasName, string spriteName, bool isPerfect = false)
        {
            var sprite = go.GetComponent<UISprite>();
            // Unlike the other sprite setters, this one returns quietly when the object has no
            // UISprite.
            if (sprite == null)
                return;

            // Atlases are matched by object name. The sprite's current atlas must not be null,
            // since its name is read.
            if (sprite.atlas.name != atlasName)
            {
                // If the named prefab cannot be loaded, or has no UIAtlas, the old atlas stays and
                // the sprite name is still applied below.
                var resMgr = ExtensionUtil.GetResManager();
                var atlasObj = resMgr.LoadPrefab(atlasName);
                if (atlasObj != null)
                {
                    var atlas = atlasObj.GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        sprite.atlas = atlas;
                    }
                }
            }

            sprite.spriteName = spriteName;
            if (isPerfect)
            {
                sprite.MakePixelPerfect();
            }
        }

        public static bool TrySetSprite(this GameObject go, string spriteName)
        {
            var sprite = go.GetComponent<UISprite>();
            // The name is checked against the current atlas first. On false, the sprite keeps its
            // previous name and size; on true, the name is set and the sprite is resized to the
            // new one.
            var spriteData = sprite.atlas.GetSprite(spriteName);
            if (spriteData != null)
            {
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置精灵
        /// </summary>
        /// <returns> true 表示成功 false 表示没有成功</returns>
        public static bool TrySetSprite(this GameObject go, string spriteName, bool isPerfect)
        {
            var sprite = go.GetComponent<UISprite>();
            // Same existence check as the one-argument form; isPerfect only decides whether the
            // size is updated.
            var spriteData = sprite.atlas.GetSprite(spriteName);
            if (spriteData != null)
            {
                sprite.spriteName = spriteName;
                if (isPerfect)
                {
                    sprite.MakePixelPerfect();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 切换图集
        /// </summary>
        public static void SetAtlas(this GameObject go, string atlasName)
        {
            var sprite = go.GetComponent<UISprite>();
            // Skips loading when the current atlas already has this name. As in SetSpriteName, a
            // failed load or a prefab without a UIAtlas leaves the atlas unchanged.
            if (sprite.atlas.name == atlasName)
                return;

            var resMgr = ExtensionUtil.GetResManager();
            var atlasObj = resMgr.LoadPrefab(atlasName);
            if (atlasObj != null)
            {
                var atlas = atlasObj.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                }
            }
        }

        /// <summary>
        /// 设置图片翻转类型
        /// </summary>
        public static void SetFlip(this GameObject go, int flip)
        {
            var sprite = go.GetComponent<UISprite>();
            // The int is cast straight to UIBasicSprite.Flip. C# does not check enum casts, so the
            // value must be one of that enum's values.
            sprite.flip = (UIBasicSprite.Flip)flip;
        }

        /// <summary>
        /// 设置宽高度
        /// </summary>
        public static void SetSpriteSize(this GameObject go, int w, int h)
        {
            var sprite = go.GetComponent<UISprite>();
            sprite.width = w;
            sprite.height = h;
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        public static void SetSpriteColor(this GameObject go, Color color)
        {
            var sprite = go.GetComponent<UISprite>();
            sprite.color = color;
        }

        /// <summary>
        /// 获得图集中所有精灵名称
        /// </summary>
        public static string[] GetAtlasSpriteNames(string atlasName)
        {
            // Not an extension method. It starts from an empty array, so each failure path returns
            // an empty array rather than null.
            string[] list = new string[] { };
            var resMgr = ExtensionUtil.GetResManager();
            var atlasObj = resMgr.LoadPrefab(atlasName);
            if (atlasObj == null)
                return list;

            var atlasTemplate = atlasObj.GetComponent<UIAtlas>();
            if (atlasTemplate != null)
            {
                // Names are copied in the atlas's spriteList order; an atlas with no sprites also
                // yields an empty array.
                list = new string[atlasTemplate.spriteList.Count];
                for (int i = 0; i < atlasTemplate.spriteList.Count; i++)
                {
                    list[i] = atlasTemplate.spriteList[i].name;
                }
            }
            return list;
        }

        #endregion

        #region UITexture

        /// <summary>
        /// 从path加载图片
        /// </summary>
        public static void SetTextureFromFile(this GameObject go, string path)
        {
            UITexture tex = go.GetComponent<UITexture>();
            // The UITexture is only touched when the file exists; a missing path leaves the
            // current texture in place.
            if (System.IO.File.Exists(path))
            {
                byte[] data = System.IO.File.ReadAllBytes(path);
                if (data != null)
                {
                    // The 10x10 size is only a starting size: Texture2D.LoadImage replaces it with
                    // the decoded image's dimensions for PNG or JPG data.
                    Texture2D texture = new Texture2D(10, 10);
                    texture.LoadImage(data);
                    tex.mainTexture = texture;
                }
            }
        }

        /// <summary>
        /// 设置尺寸
        /// </summary>
        public static void MakeTexturePixelPerfect(this GameObject go)
        {
            var tex = go.GetComponent<UITexture>();
            // Resizes the UITexture widget to the pixel size of its current texture, so call it
            // after a texture is assigned, for example after SetTextureFromFile.
            tex.MakePixelPerfect();
        }
        #endregion

        #region UILabel

        /// <summary>
        /// 设置text
        /// </summary>
        public static void SetText(this GameObject go, string text)
        {
            // UILabel is read without a null check. This holds for every label helper in this
            // region except SetTruncatedText.
            var label = go.GetComponent<UILabel>();
            label.text = text;
        }

        /// <summary>
        /// 获得text
        /// </summary>
        public static string GetText(this GameObject go)
        {
            var label = go.GetComponent<UILabel>();
            return label.text;
        }

        /// <summary>
        /// 设置描边颜色
        /// </summary>
        public static void SetLabelEffectColor(this GameObject go, Color color)
        {
            var label = go.GetComponent<UILabel>();
            label.effectColor = color;
        }

        /// <summary> 
        /// 设置文本颜色渐变色
        /// </summary>
        public static void SetGradient(this GameObject go, Color top, Color bottom)
        {
            var label = go.GetComponent<UILabel>();
            label.gradientTop = top;
            label.gradientBottom = bottom;
        }

        /// <summary>
        /// 设置文本颜色渐变色
        /// </summary>
        /// <param name="topString">string color </param>
        /// <param name="bottomString">string color </param>
        public static void SetGradient(this GameObject go, string topString, string bottomString)
        {
            // Both strings go through ExtensionUtil.ParseHtmlColor before the Color overload
            // applies them to the label.
            Color top = ExtensionUtil.ParseHtmlColor(topString);
            Color bottom = ExtensionUtil.ParseHtmlColor(bottomString);
            go.SetGradient(top, bottom);
        }

        /// <summary>
        /// 设置文本颜色渐变色和描边色
        /// </summary>
        public static void SetGradientAndEffect(this GameObject go, Color top, Color bottom, Color effect)
        {
            var label = go.GetComponent<UILabel>();
            label.gradientTop = top;
            label.gradientBottom = bottom;
            label.effectColor = effect;
        }

        /// <summary>
        /// 设置文本颜色和描边色
        /// </summary>
        public static void SetColorAndEffect(this GameObject go, Color color, Color effect)
        {
            var label = go.GetComponent<UILabel>();
            label.color = color;
            label.effectColor = effect;
        }

        /// <summary>
        /// 设置字体样式
        /// </summary>
        public static void SetFontStyle(this GameObject go, int fontType)
        {
            var label = go.GetComponent<UILabel>();
            // The int is cast directly to UnityEngine.FontStyle, so it must match one of that
            // enum's values.
            label.fontStyle = (FontStyle)fontType;
        }

        /// <summary>
        /// 设置文本大小
        /// </summary>
        public static void SetFontSize(this GameObject go, int size)
        {
            var label = go.GetComponent<UILabel>();
            label.fontSize = size;
        }

        public static Vector2 GetPrintedSize(this GameObject go)
        {
            var label = go.GetComponent<UILabel>();
            // printedSize is the size measured for the rendered text, which can differ from the
            // widget size set through SetWidth or SetHeight.
            return label.printedSize;
        }

        /// <summary>
        /// 设置文本在某些情况下的显示
        /// </summary>
        public static void SetOverflowMethod(this GameObject go, int overflow)
        {
            var label = go.GetComponent<UILabel>();
            // The int is cast unchecked to UILabel.Overflow, so it must be one of that enum's
            // values.
            label.overflowMethod = (UILabel.Overflow)overflow;
        }

        public static void SetTruncatedText(this GameObject go, string text)
        {
            var label = go.GetComponent<UILabel>();

            // Unlike the other label helpers, this one does nothing when there is no UILabel.
            if (label != null)
            {
                // The full text is assigned before Wrap is called and is then overwritten with the
                // result, so the label ends up holding either the whole text or the shortened one.
                label.text = text;
                string wrapText = string.Empty;
                // Wrap fits the text into the label's height, returns whether all of it fitted,
                // and puts the part that fits into wrapText.
                bool isWrapFull = label.Wrap(text, out wrapText, label.height);
                // When the text does not fit, the last fitting character is dropped and "..." is
                // appended. Example: if only "Hello wo" of "Hello world" fits, the label shows
                // "Hello w...". A one-character wrapText becomes just "...". When everything fits,
                // or nothing fitted, the original text is kept.
                if (!isWrapFull && !string.IsNullOrEmpty(wrapText))
                {
                    wrapText = wrapText.Substring(0, wrapText.Length - 1);
                    wrapText += "...";
                }
                else
                {
                    wrapText = text;
                }
                label.text = wrapText;
            }
        }
        #endregion

        #region UIInput

        public static void SetInputValue(this GameObject go, string text)
        {
            var input = go.GetComponent<UIInput>();
            input.value = text;
        }

        public static string GetInputValue(this GameObject go)
        {
            var input = go.GetComponent<UIInput>();
            return input.value;
        }

        public static void SetDefaultText(this GameObject go, string content)
        {
            var input = go.GetComponent<UIInput>();
            // defaultText is what the input shows while its value is empty.
            input.defaultText = content;
        }

        public static void SetInputType(this GameObject go, int inputType)
        {
            var input = go.GetComponent<UIInput>();
            if (input != null)
            {
                // The type is changed only when it differs. UpdateLabel then redraws the shown
                // text in the new mode, for example masked for a password type. The int is cast
                // unchecked.
                if ((int)input.inputType != inputType)
                {
                    input.inputType = (UIInput.InputType)inputType;
                    input.UpdateLabel();
                }

            }
        }

        public static void AddSubmitCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var input = go.GetComponent<UIInput>();
            // func.Call is wrapped in an NGUI EventDelegate and added to the input's onSubmit
            // list.
            EventDelegate.Add(input.onSubmit, func.Call);
        }

        public static void RemoveSubmitCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var input = go.GetComponent<UIInput>();
            // Removal matches the delegate built from func.Call against the registered ones, so
            // func must be the same LuaFunction object that was added. func is then disposed, so
            // the caller must not use it again.
            EventDelegate.Remove(input.onSubmit, func.Call);
            func.Dispose();
        }

        public static void AddChangeCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var input = go.GetComponent<UIInput>();
            // Same pattern as the submit pair, on the onChange list.
            EventDelegate.Add(input.onChange, func.Call);
        }

        public static void RemoveChangeCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var input = go.GetComponent<UIInput>();
            // Like RemoveSubmitCallback, this disposes func after removing it.
            EventDelegate.Remove(input.onChange, func.Call);
            func.Dispose();
        }

        #endregion

        #region UIEventListener
        public static void AddDragOverCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            // UIEventListener.Get returns the object's listener and adds one if it is missing. +=
            // keeps earlier handlers, so each call adds another handler instead of replacing the
            // previous one.
            UIEventListener.Get(go).onDragOver += func.Call<GameObject>;
        }

        public static void ClearDragOverCallback(this GameObject go)
        {
            // Setting the event to null removes every drag-over handler, including ones not added
            // through this class.
            UIEventListener.Get(go).onDragOver = null;
        }

        public static void AddDragCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            // The Lua function receives the dragged object and the drag delta as a Vector2.
            UIEventListener.Get(go).onDrag += func.Call<GameObject, Vector2>;
        }

        public static void ClearDragCallback(this GameObject go)
        {
            UIEventListener.Get(go).onDrag = null;
        }

        /// <summary>
        /// 注册按下事件
        /// </summary>
        public static void AddPressCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            // onPress fires with true on press and false on release, so the Lua function receives
            // both.
            UIEventListener.Get(go).onPress += func.Call<GameObject, bool>;
        }

        /// <summary>
        /// 移除按下事件
        /// </summary>
        public static void ClearPressCallback(this GameObject go)
        {
            UIEventListener.Get(go).onPress = null;
        }

        public static void AddSelectCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            // onSelect passes true when the object gains selection and false when it loses it.
            UIEventListener.Get(go).onSelect += func.Call<GameObject, bool>;
        }

        public static void ClearSelectCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            UIEventListener.Get(go).onSelect = null;
        }

        #endregion

        #region UIProgressbar
        public static void SetProgress(this GameObject go, float value)
        {
            var progressBar = go.GetComponent<UIProgressBar>();
            // The object must have a UIProgressBar; there is no null check.
            progressBar.value = value;
        }
        #endregion

        #region UITable
        /// <summary>
        /// 重新排列grid
        /// </summary>
        public static void RepositionGrid(this GameObject go)
        {
            var grid = go.GetComponent<UIGrid>();
            if (grid != null)
            {
                // UIGrid.Reposition lays out the grid's children again, for example after items
                // are added or removed.
                grid.Reposition();
            }
        }
        #endregion

        #region UIWrapContent
        public static void SetInitializeItemCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var wrapContent = go.GetComponent<UIWrapContent>();
            if (wrapContent != null)
            {
                // Assignment replaces any earlier handler, so only the Lua function set last
                // receives item initialization calls, with the item object and two int indices.
                wrapContent.onInitializeItem = func.Call<GameObject, int, int>;
            }
        }

        public static void SetIndexRange(this GameObject go, int minIndex, int maxIndex)
        {
            var wrapContent = go.GetComponent<UIWrapContent>();
            if (wrapContent != null)
            {
                wrapContent.minIndex = minIndex;
                wrapContent.maxIndex = maxIndex;
            }
        }

        public static void SetWrapContentEnabled(this GameObject go, bool isEnable)
        {
            var wrapContent = go.GetComponent<UIWrapContent>();
            if (wrapContent != null)
            {
                wrapContent.enabled = isEnable;
            }
        }

        public static void SortAndResetScroll(this GameObject go)
        {
            var wrapContent = go.GetComponent<UIWrapContent>();
            if (wrapContent != null)
            {
                // Items are re-sorted and placed first. The scroll view above, found with
                // GetComponentInParent (which also checks this object), then loses its momentum
                // before ResetPosition, so leftover drag motion does not carry on after the reset.
                wrapContent.SortAlphabetically();
                var parentScrollView = go.GetComponentInParent<UIScrollView>();
                if (parentScrollView != null)
                {
                    parentScrollView.currentMomentum = Vector3.zero;
                    parentScrollView.ResetPosition();
                }
            }
        }

        #endregion    

        #region UIScrollView
        public static void SpringToPosition(this GameObject go, Vector3 pos)
        {
            // Uses a fixed spring strength of 10 and no finish callback. SpringPanel.Begin moves
            // the panel toward pos over several frames rather than jumping there.
            SpringPanel.Begin(go, pos, 10f, null);
        }

        public static void SpringToPosition(this GameObject go, Vector3 pos, float strength)
        {
            SpringPanel.Begin(go, pos, strength, null);
        }

        /// <summary>
        /// 重置gameobject panel的位置
        /// </summary>
        public static void ResetScrollPosition(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }

        /// <summary>
        /// 用于纵向排列，面板滚动到顶部
        /// </summary>
        public static void ResetScrollToTop(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // ResetPosition aligns content according to contentPivot. The pivot is switched to
                // Top only for that call and then restored, leaving the scroll view's own setting
                // unchanged.
                var contentPivot = scrollView.contentPivot;
                scrollView.contentPivot = UIWidget.Pivot.Top;
                scrollView.ResetPosition();
                scrollView.contentPivot = contentPivot;
            }
        }

        /// <summary>
        /// 用于纵向排列，面板滚动到底部
        /// </summary>
        public static void ResetScrollToBottom(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // Same swap-and-restore as ResetScrollToTop, using a Bottom pivot.
                var contentPivot = scrollView.contentPivot;
                scrollView.contentPivot = UIWidget.Pivot.Bottom;
                scrollView.ResetPosition();
                scrollView.contentPivot = contentPivot;
            }
        }

        public static void ResetScrollWithPivot(this GameObject go, int pivotEnum)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                var contentPivot = scrollView.contentPivot;
                // pivotEnum is cast unchecked to UIWidget.Pivot, and the original pivot is
                // restored after the reset, as in the two methods above.
                scrollView.contentPivot = (UIWidget.Pivot)pivotEnum;
                scrollView.ResetPosition();
                scrollView.contentPivot = contentPivot;
            }
        }


        public static bool CanMoveVertically(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // Returns false both when the content does not need vertical movement and when
                // there is no UIScrollView.
                return scrollView.shouldMoveVertically;
            }
            return false;
        }

        /// <summary>
        /// 判断scroll是否定位到底部
        /// </summary>
        public static bool ScrollIsBottom(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // Both arguments are the content's minimum bounds point, so the offset concerns
                // only that corner. A vertical offset of at most 1 counts as being at the bottom,
                // which allows one unit of slack. A missing scroll view also gives false.
                Vector3 constraint = scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.min);
                if (constraint.y <= 1f)
                {
                    return true;
                }
            }
            return false;
        }

        public static void SetDragStartedCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // Assignment replaces any earlier drag-started handler, so only one Lua function
                // is active at a time. The same holds for the drag-finished, momentum and
                // stopped-moving setters below.
                scrollView.onDragStarted = func.Call;
            }
        }

        public static void SetDragFinishedCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // This shares onDragFinished with SetDragFinishedOverHeightCallback, so whichever
                // is called last wins.
                scrollView.onDragFinished = func.Call;
            }
        }

        public static void SetMomentumMoveCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.onMomentumMove = func.Call;
            }
        }
        public static void SetStoppedMovingCallback(this GameObject go, LuaInterface.LuaFunction func)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.onStoppedMoving = func.Call;
            }
        }

        public static void ClearStoppedMovingCallback(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.onStoppedMoving = null;
            }
        }

        public static void SetScrollViewEnabled(this GameObject go, bool enable)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.enabled = enable;
            }
        }

        public static void UpdateScrollbars(this GameObject go)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // Refreshes any attached scrollbars to match the current content position.
                scrollView.UpdateScrollbars();
            }
        }

        public static void SetDisableDragIfFits(this GameObject go, bool enable)
        {
            var scrollView = go.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                // When true, dragging is disabled while the content already fits inside the panel.
                scrollView.disableDragIfFits = enable;
            }
        }

        public static void SetDragFinishedOverHeightCallback(this GameObject go, LuaInterface.LuaFunction func, int overHeight = 200)
        {
            var scroll = go.GetComponent<UIScrollView>();
            var panel = go.GetComponent<UIPanel>();
            // Needs both a UIScrollView and a UIPanel on the same object; if either is missing,
            // nothing is registered.
            if (scroll != null && panel != null)
            {
                // The closure captures scroll, panel, func and overHeight, and replaces any
                // earlier onDragFinished handler. After each drag it measures how far the
                // content's bounds lie outside the panel's clip. func is called only when the
                // vertical correction exceeds overHeight (200 by default). Example: a y correction
                // of 250 calls func, while 150 does not.
                scroll.onDragFinished = delegate ()
                {
                    Vector3 constraint = panel.CalculateConstrainOffset(scroll.bounds.min, scroll.bounds.max);
                    if (constraint.y > overHeight)
                    {
                        if (func != null)
                        {
                            func.Call();
                        }
                    }
                };
            }
        }
        #endregion

        #region UIPanel

        /// <summary>
        /// 设置UIPanel可见区域
        /// </summary>
        public static void SetClipOffset(this GameObject go, Vector2 offset)
        {
            var panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                // clipOffset shifts the panel's visible area without moving the panel itself.
                panel.clipOffset = offset;
            }
        }

        /// <summary>
        /// 设置UIPanel剪切区域
        /// </summary>
        public static void SetClipRegion(this GameObject go, Vector4 clip)
        {
            var panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                // The Vector4 holds the center x, center y, width and height of the clip region,
                // as baseClipRegion expects.
                panel.baseClipRegion = clip;
            }
        }

        /// <summary>
        /// 获取UIPanel的实际视野区域
        /// </summary>
        public static Vector2 GetViewSize(this GameObject go)
        {
            var panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel.GetViewSize();
            }

            // A zero size stands for a missing UIPanel.
            return Vector2.zero;
        }

        /// <summary>
        /// 获取panel的深度
        /// </summary>
        public static int GetPanelDepth(this GameObject go)
        {
            var panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel.depth;
            }

            // 0 is also returned when there is no UIPanel, so that case cannot be told apart from
            // a real depth of 0.
            return 0;
        }

        /// <summary>
        /// 设置panel的深度
        /// </summary>
        public static void SetPanelDepth(this GameObject go, int depth)
        {
            var panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                // Panel depth orders whole panels: widgets in a higher-depth panel draw over those
                // in a lower one.
                panel.depth = depth;
            }
        }

        #endregion

        #region UI-Other
        public static void AddClickCallback(LuaInterface.LuaFunction func)
        {
            // Static and global: UICamera.onClick fires for clicks on any object, and the handler
            // receives the clicked GameObject. A null func is ignored.
            if (func != null)
            {
                UICamera.onClick += func.Call<GameObject>;
            }
        }

        public static void RemoveClickCallback(LuaInterface.LuaFunction func)
        {
            if (func != null)
            {
                // Delegate removal compares target and method, so passing the same LuaFunction
                // object given to AddClickCallback removes its handler. Unlike the input removers,
                // func is not disposed.
                UICamera.onClick -= func.Call<GameObject>;
            }
        }

        /// <summary>
        /// 添加滑动条改变事件，需要设置目标ui对象为slider
        /// </summary>
        public static void AddSliderChangeCallback(this GameObject go, LuaInterface.LuaFunction luaFunction)
        {
            var slider = go.GetComponent<UISlider>();
            // The object must have a UISlider, which is read without a null check.
            EventDelegate.Add(slider.onChange, luaFunction.Call);
        }

        /// <summary>
        /// 移除滑动条改变事件
        /// </summary>
        public static void RemoveSliderChangeCallback(this GameObject go, LuaInterface.LuaFunction luaFunction)
        {
            var slider = go.GetComponent<UISlider>();
            // Matches the handler built from luaFunction.Call, as RemoveSubmitCallback does, but
            // leaves luaFunction undisposed.
            EventDelegate.Remove(slider.onChange, luaFunction.Call);
        }
        #endregion
    }
}
