/*
 * Exposes the static helpers of GameObjectExtensions to Lua as one library table rather than a
 * class, so scripts pass the GameObject explicitly as the first argument. Register adds every
 * function once. Each callback then reads the GameObject from slot 1 through CheckGameObject,
 * converts the remaining slots to C# types, forwards them to the matching extension method and
 * returns the number of results it pushed. Where the extension has several overloads, the callback
 * picks one by argument count and, when counts tie, by the Lua type of one argument. Every
 * callback catches exceptions and converts them into Lua errors.
 */
using System;
using UnityEngine;
using Extension;
using LuaInterface;

// Lua bindings for Extension.GameObjectExtensions: static functions taking the GameObject first.
public class GameObjectExtensionsBinding
{
	/// <summary>
	/// One cached delegate per exported function. The ?? in Register reuses it on a later call, and
	/// the static field keeps it reachable for the life of the class.
	/// </summary>
	static LuaCSFunction setLocalPositionXFunc;
	static LuaCSFunction setLocalPositionYFunc;
	static LuaCSFunction setLocalPositionFunc;
	static LuaCSFunction getLocalPositionFunc;
	static LuaCSFunction getPositionFunc;
	static LuaCSFunction setPositionFunc;
	static LuaCSFunction setLocalEulerAnglesFunc;
	static LuaCSFunction getLocalEulerAnglesFunc;
	static LuaCSFunction setEulerAnglesFunc;
	static LuaCSFunction setLocalScaleFunc;
	static LuaCSFunction getLocalScaleFunc;
	static LuaCSFunction setActiveSafeFunc;
	static LuaCSFunction setVisibleFunc;
	static LuaCSFunction isVisibleFunc;
	static LuaCSFunction transformPointFunc;
	static LuaCSFunction inverseTransformPointFunc;
	static LuaCSFunction copyTransformFromFunc;
	static LuaCSFunction findChildFunc;
	static LuaCSFunction findSiblingFunc;
	static LuaCSFunction getChildCountFunc;
	static LuaCSFunction setScriptEnabledFunc;
	static LuaCSFunction setBoxColliderEnabledFunc;
	static LuaCSFunction addBoxColliderFunc;
	static LuaCSFunction removeBoxColliderFunc;
	static LuaCSFunction setParentAndRefreshFunc;
	static LuaCSFunction resetTransformFunc;
	static LuaCSFunction duplicateFunc;
	static LuaCSFunction createChildFunc;
	static LuaCSFunction setLayerRecursiveFunc;
	static LuaCSFunction setSiblingIndexFunc;
	static LuaCSFunction getSiblingIndexFunc;
	static LuaCSFunction setWidthFunc;
	static LuaCSFunction setHeightFunc;
	static LuaCSFunction setWidgetSizeFunc;
	static LuaCSFunction getLocalSizeFunc;
	static LuaCSFunction setDepthFunc;
	static LuaCSFunction getDepthFunc;
	static LuaCSFunction setAlphaFunc;
	static LuaCSFunction setAnimatedAlphaFunc;
	static LuaCSFunction setColorFunc;
	static LuaCSFunction setEffectColorFunc;
	static LuaCSFunction setWidgetEnabledFunc;
	static LuaCSFunction setSpriteNameFunc;
	static LuaCSFunction getSpriteNameFunc;
	static LuaCSFunction trySetSpriteFunc;
	static LuaCSFunction setAtlasFunc;
	static LuaCSFunction setFlipFunc;
	static LuaCSFunction setSpriteSizeFunc;
	static LuaCSFunction setSpriteColorFunc;
	static LuaCSFunction getAtlasSpriteNamesFunc;
	static LuaCSFunction setTextureFromFileFunc;
	static LuaCSFunction makeTexturePixelPerfectFunc;
	static LuaCSFunction setTextFunc;
	static LuaCSFunction getTextFunc;
	static LuaCSFunction setLabelEffectColorFunc;
	static LuaCSFunction setGradientFunc;
	static LuaCSFunction setGradientAndEffectFunc;
	static LuaCSFunction setColorAndEffectFunc;
	static LuaCSFunction setFontStyleFunc;
	static LuaCSFunction setFontSizeFunc;
	static LuaCSFunction getPrintedSizeFunc;
	static LuaCSFunction setOverflowMethodFunc;
	static LuaCSFunction setTruncatedTextFunc;
	static LuaCSFunction setInputValueFunc;
	static LuaCSFunction getInputValueFunc;
	static LuaCSFunction setDefaultTextFunc;
	static LuaCSFunction setInputTypeFunc;
	static LuaCSFunction addSubmitCallbackFunc;
	static LuaCSFunction removeSubmitCallbackFunc;
	static LuaCSFunction addChangeCallbackFunc;
	static LuaCSFunction removeChangeCallbackFunc;
	static LuaCSFunction addDragOverCallbackFunc;
	static LuaCSFunction clearDragOverCallbackFunc;
	static LuaCSFunction addDragCallbackFunc;
	static LuaCSFunction clearDragCallbackFunc;
	static LuaCSFunction addPressCallbackFunc;
	static LuaCSFunction clearPressCallbackFunc;
	static LuaCSFunction addSelectCallbackFunc;
	static LuaCSFunction clearSelectCallbackFunc;
	static LuaCSFunction setProgressFunc;
	static LuaCSFunction repositionGridFunc;
	static LuaCSFunction setInitializeItemCallbackFunc;
	static LuaCSFunction setIndexRangeFunc;
	static LuaCSFunction setWrapContentEnabledFunc;
	static LuaCSFunction sortAndResetScrollFunc;
	static LuaCSFunction springToPositionFunc;
	static LuaCSFunction resetScrollPositionFunc;
	static LuaCSFunction resetScrollToTopFunc;
	static LuaCSFunction resetScrollToBottomFunc;
	static LuaCSFunction resetScrollWithPivotFunc;
	static LuaCSFunction canMoveVerticallyFunc;
	static LuaCSFunction scrollIsBottomFunc;
	static LuaCSFunction setDragStartedCallbackFunc;
	static LuaCSFunction setDragFinishedCallbackFunc;
	static LuaCSFunction setMomentumMoveCallbackFunc;
	static LuaCSFunction setStoppedMovingCallbackFunc;
	static LuaCSFunction clearStoppedMovingCallbackFunc;
	static LuaCSFunction setScrollViewEnabledFunc;
	static LuaCSFunction updateScrollbarsFunc;
	static LuaCSFunction setDisableDragIfFitsFunc;
	static LuaCSFunction setDragFinishedOverHeightCallbackFunc;
	static LuaCSFunction setClipOffsetFunc;
	static LuaCSFunction setClipRegionFunc;
	static LuaCSFunction getViewSizeFunc;
	static LuaCSFunction getPanelDepthFunc;
	static LuaCSFunction setPanelDepthFunc;
	static LuaCSFunction addClickCallbackFunc;
	static LuaCSFunction removeClickCallbackFunc;
	static LuaCSFunction addSliderChangeCallbackFunc;
	static LuaCSFunction removeSliderChangeCallbackFunc;

	public static void Register(LuaState L)
	{
		// BeginStaticLibs opens a plain table named GameObjectExtensions. Every RegFunction up to
		// EndStaticLibs adds a function to that table, with no metatable or base class involved.
		L.BeginStaticLibs("GameObjectExtensions");
		L.RegFunction("SetLocalPositionX", setLocalPositionXFunc ?? (setLocalPositionXFunc = new LuaCSFunction(SetLocalPositionX)));
		L.RegFunction("SetLocalPositionY", setLocalPositionYFunc ?? (setLocalPositionYFunc = new LuaCSFunction(SetLocalPositionY)));
		L.RegFunction("SetLocalPosition", setLocalPositionFunc ?? (setLocalPositionFunc = new LuaCSFunction(SetLocalPosition)));
		L.RegFunction("GetLocalPosition", getLocalPositionFunc ?? (getLocalPositionFunc = new LuaCSFunction(GetLocalPosition)));
		L.RegFunction("GetPosition", getPositionFunc ?? (getPositionFunc = new LuaCSFunction(GetPosition)));
		L.RegFunction("SetPosition", setPositionFunc ?? (setPositionFunc = new LuaCSFunction(SetPosition)));
		L.RegFunction("SetLocalEulerAngles", setLocalEulerAnglesFunc ?? (setLocalEulerAnglesFunc = new LuaCSFunction(SetLocalEulerAngles)));
		L.RegFunction("GetLocalEulerAngles", getLocalEulerAnglesFunc ?? (getLocalEulerAnglesFunc = new LuaCSFunction(GetLocalEulerAngles)));
		L.RegFunction("SetEulerAngles", setEulerAnglesFunc ?? (setEulerAnglesFunc = new LuaCSFunction(SetEulerAngles)));
		L.RegFunction("SetLocalScale", setLocalScaleFunc ?? (setLocalScaleFunc = new LuaCSFunction(SetLocalScale)));
		L.RegFunction("GetLocalScale", getLocalScaleFunc ?? (getLocalScaleFunc = new LuaCSFunction(GetLocalScale)));
		L.RegFunction("SetActiveSafe", setActiveSafeFunc ?? (setActiveSafeFunc = new LuaCSFunction(SetActiveSafe)));
		L.RegFunction("SetVisible", setVisibleFunc ?? (setVisibleFunc = new LuaCSFunction(SetVisible)));
		L.RegFunction("IsVisible", isVisibleFunc ?? (isVisibleFunc = new LuaCSFunction(IsVisible)));
		L.RegFunction("TransformPoint", transformPointFunc ?? (transformPointFunc = new LuaCSFunction(TransformPoint)));
		L.RegFunction("InverseTransformPoint", inverseTransformPointFunc ?? (inverseTransformPointFunc = new LuaCSFunction(InverseTransformPoint)));
		L.RegFunction("CopyTransformFrom", copyTransformFromFunc ?? (copyTransformFromFunc = new LuaCSFunction(CopyTransformFrom)));
		L.RegFunction("FindChild", findChildFunc ?? (findChildFunc = new LuaCSFunction(FindChild)));
		L.RegFunction("FindSibling", findSiblingFunc ?? (findSiblingFunc = new LuaCSFunction(FindSibling)));
		L.RegFunction("GetChildCount", getChildCountFunc ?? (getChildCountFunc = new LuaCSFunction(GetChildCount)));
		L.RegFunction("SetScriptEnabled", setScriptEnabledFunc ?? (setScriptEnabledFunc = new LuaCSFunction(SetScriptEnabled)));
		L.RegFunction("SetBoxColliderEnabled", setBoxColliderEnabledFunc ?? (setBoxColliderEnabledFunc = new LuaCSFunction(SetBoxColliderEnabled)));
		L.RegFunction("AddBoxCollider", addBoxColliderFunc ?? (addBoxColliderFunc = new LuaCSFunction(AddBoxCollider)));
		L.RegFunction("RemoveBoxCollider", removeBoxColliderFunc ?? (removeBoxColliderFunc = new LuaCSFunction(RemoveBoxCollider)));
		L.RegFunction("SetParentAndRefresh", setParentAndRefreshFunc ?? (setParentAndRefreshFunc = new LuaCSFunction(SetParentAndRefresh)));
		L.RegFunction("ResetTransform", resetTransformFunc ?? (resetTransformFunc = new LuaCSFunction(ResetTransform)));
		L.RegFunction("Duplicate", duplicateFunc ?? (duplicateFunc = new LuaCSFunction(Duplicate)));
		L.RegFunction("CreateChild", createChildFunc ?? (createChildFunc = new LuaCSFunction(CreateChild)));
		L.RegFunction("SetLayerRecursive", setLayerRecursiveFunc ?? (setLayerRecursiveFunc = new LuaCSFunction(SetLayerRecursive)));
		L.RegFunction("SetSiblingIndex", setSiblingIndexFunc ?? (setSiblingIndexFunc = new LuaCSFunction(SetSiblingIndex)));
		L.RegFunction("GetSiblingIndex", getSiblingIndexFunc ?? (getSiblingIndexFunc = new LuaCSFunction(GetSiblingIndex)));
		L.RegFunction("SetWidth", setWidthFunc ?? (setWidthFunc = new LuaCSFunction(SetWidth)));
		L.RegFunction("SetHeight", setHeightFunc ?? (setHeightFunc = new LuaCSFunction(SetHeight)));
		L.RegFunction("SetWidgetSize", setWidgetSizeFunc ?? (setWidgetSizeFunc = new LuaCSFunction(SetWidgetSize)));
		L.RegFunction("GetLocalSize", getLocalSizeFunc ?? (getLocalSizeFunc = new LuaCSFunction(GetLocalSize)));
		L.RegFunction("SetDepth", setDepthFunc ?? (setDepthFunc = new LuaCSFunction(SetDepth)));
		L.RegFunction("GetDepth", getDepthFunc ?? (getDepthFunc = new LuaCSFunction(GetDepth)));
		L.RegFunction("SetAlpha", setAlphaFunc ?? (setAlphaFunc = new LuaCSFunction(SetAlpha)));
		L.RegFunction("SetAnimatedAlpha", setAnimatedAlphaFunc ?? (setAnimatedAlphaFunc = new LuaCSFunction(SetAnimatedAlpha)));
		L.RegFunction("SetColor", setColorFunc ?? (setColorFunc = new LuaCSFunction(SetColor)));
		L.RegFunction("SetEffectColor", setEffectColorFunc ?? (setEffectColorFunc = new LuaCSFunction(SetEffectColor)));
		L.RegFunction("SetWidgetEnabled", setWidgetEnabledFunc ?? (setWidgetEnabledFunc = new LuaCSFunction(SetWidgetEnabled)));
		L.RegFunction("SetSpriteName", setSpriteNameFunc ?? (setSpriteNameFunc = new LuaCSFunction(SetSpriteName)));
		L.RegFunction("GetSpriteName", getSpriteNameFunc ?? (getSpriteNameFunc = new LuaCSFunction(GetSpriteName)));
		L.RegFunction("TrySetSprite", trySetSpriteFunc ?? (trySetSpriteFunc = new LuaCSFunction(TrySetSprite)));
		L.RegFunction("SetAtlas", setAtlasFunc ?? (setAtlasFunc = new LuaCSFunction(SetAtlas)));
		L.RegFunction("SetFlip", setFlipFunc ?? (setFlipFunc = new LuaCSFunction(SetFlip)));
		L.RegFunction("SetSpriteSize", setSpriteSizeFunc ?? (setSpriteSizeFunc = new LuaCSFunction(SetSpriteSize)));
		L.RegFunction("SetSpriteColor", setSpriteColorFunc ?? (setSpriteColorFunc = new LuaCSFunction(SetSpriteColor)));
		L.RegFunction("GetAtlasSpriteNames", getAtlasSpriteNamesFunc ?? (getAtlasSpriteNamesFunc = new LuaCSFunction(GetAtlasSpriteNames)));
		L.RegFunction("SetTextureFromFile", setTextureFromFileFunc ?? (setTextureFromFileFunc = new LuaCSFunction(SetTextureFromFile)));
		L.RegFunction("MakeTexturePixelPerfect", makeTexturePixelPerfectFunc ?? (makeTexturePixelPerfectFunc = new LuaCSFunction(MakeTexturePixelPerfect)));
		L.RegFunction("SetText", setTextFunc ?? (setTextFunc = new LuaCSFunction(SetText)));
		L.RegFunction("GetText", getTextFunc ?? (getTextFunc = new LuaCSFunction(GetText)));
		L.RegFunction("SetLabelEffectColor", setLabelEffectColorFunc ?? (setLabelEffectColorFunc = new LuaCSFunction(SetLabelEffectColor)));
		L.RegFunction("SetGradient", setGradientFunc ?? (setGradientFunc = new LuaCSFunction(SetGradient)));
		L.RegFunction("SetGradientAndEffect", setGradientAndEffectFunc ?? (setGradientAndEffectFunc = new LuaCSFunction(SetGradientAndEffect)));
		L.RegFunction("SetColorAndEffect", setColorAndEffectFunc ?? (setColorAndEffectFunc = new LuaCSFunction(SetColorAndEffect)));
		L.RegFunction("SetFontStyle", setFontStyleFunc ?? (setFontStyleFunc = new LuaCSFunction(SetFontStyle)));
		L.RegFunction("SetFontSize", setFontSizeFunc ?? (setFontSizeFunc = new LuaCSFunction(SetFontSize)));
		L.RegFunction("GetPrintedSize", getPrintedSizeFunc ?? (getPrintedSizeFunc = new LuaCSFunction(GetPrintedSize)));
		L.RegFunction("SetOverflowMethod", setOverflowMethodFunc ?? (setOverflowMethodFunc = new LuaCSFunction(SetOverflowMethod)));
		L.RegFunction("SetTruncatedText", setTruncatedTextFunc ?? (setTruncatedTextFunc = new LuaCSFunction(SetTruncatedText)));
		L.RegFunction("SetInputValue", setInputValueFunc ?? (setInputValueFunc = new LuaCSFunction(SetInputValue)));
		L.RegFunction("GetInputValue", getInputValueFunc ?? (getInputValueFunc = new LuaCSFunction(GetInputValue)));
		L.RegFunction("SetDefaultText", setDefaultTextFunc ?? (setDefaultTextFunc = new LuaCSFunction(SetDefaultText)));
		L.RegFunction("SetInputType", setInputTypeFunc ?? (setInputTypeFunc = new LuaCSFunction(SetInputType)));
		L.RegFunction("AddSubmitCallback", addSubmitCallbackFunc ?? (addSubmitCallbackFunc = new LuaCSFunction(AddSubmitCallback)));
		L.RegFunction("RemoveSubmitCallback", removeSubmitCallbackFunc ?? (removeSubmitCallbackFunc = new LuaCSFunction(RemoveSubmitCallback)));
		L.RegFunction("AddChangeCallback", addChangeCallbackFunc ?? (addChangeCallbackFunc = new LuaCSFunction(AddChangeCallback)));
		L.RegFunction("RemoveChangeCallback", removeChangeCallbackFunc ?? (removeChangeCallbackFunc = new LuaCSFunction(RemoveChangeCallback)));
		L.RegFunction("AddDragOverCallback", addDragOverCallbackFunc ?? (addDragOverCallbackFunc = new LuaCSFunction(AddDragOverCallback)));
		L.RegFunction("ClearDragOverCallback", clearDragOverCallbackFunc ?? (clearDragOverCallbackFunc = new LuaCSFunction(ClearDragOverCallback)));
		L.RegFunction("AddDragCallback", addDragCallbackFunc ?? (addDragCallbackFunc = new LuaCSFunction(AddDragCallback)));
		L.RegFunction("ClearDragCallback", clearDragCallbackFunc ?? (clearDragCallbackFunc = new LuaCSFunction(ClearDragCallback)));
		L.RegFunction("AddPressCallback", addPressCallbackFunc ?? (addPressCallbackFunc = new LuaCSFunction(AddPressCallback)));
		L.RegFunction("ClearPressCallback", clearPressCallbackFunc ?? (clearPressCallbackFunc = new LuaCSFunction(ClearPressCallback)));
		L.RegFunction("AddSelectCallback", addSelectCallbackFunc ?? (addSelectCallbackFunc = new LuaCSFunction(AddSelectCallback)));
		L.RegFunction("ClearSelectCallback", clearSelectCallbackFunc ?? (clearSelectCallbackFunc = new LuaCSFunction(ClearSelectCallback)));
		L.RegFunction("SetProgress", setProgressFunc ?? (setProgressFunc = new LuaCSFunction(SetProgress)));
		L.RegFunction("RepositionGrid", repositionGridFunc ?? (repositionGridFunc = new LuaCSFunction(RepositionGrid)));
		L.RegFunction("SetInitializeItemCallback", setInitializeItemCallbackFunc ?? (setInitializeItemCallbackFunc = new LuaCSFunction(SetInitializeItemCallback)));
		L.RegFunction("SetIndexRange", setIndexRangeFunc ?? (setIndexRangeFunc = new LuaCSFunction(SetIndexRange)));
		L.RegFunction("SetWrapContentEnabled", setWrapContentEnabledFunc ?? (setWrapContentEnabledFunc = new LuaCSFunction(SetWrapContentEnabled)));
		L.RegFunction("SortAndResetScroll", sortAndResetScrollFunc ?? (sortAndResetScrollFunc = new LuaCSFunction(SortAndResetScroll)));
		L.RegFunction("SpringToPosition", springToPositionFunc ?? (springToPositionFunc = new LuaCSFunction(SpringToPosition)));
		L.RegFunction("ResetScrollPosition", resetScrollPositionFunc ?? (resetScrollPositionFunc = new LuaCSFunction(ResetScrollPosition)));
		L.RegFunction("ResetScrollToTop", resetScrollToTopFunc ?? (resetScrollToTopFunc = new LuaCSFunction(ResetScrollToTop)));
		L.RegFunction("ResetScrollToBottom", resetScrollToBottomFunc ?? (resetScrollToBottomFunc = new LuaCSFunction(ResetScrollToBottom)));
		L.RegFunction("ResetScrollWithPivot", resetScrollWithPivotFunc ?? (resetScrollWithPivotFunc = new LuaCSFunction(ResetScrollWithPivot)));
		L.RegFunction("CanMoveVertically", canMoveVerticallyFunc ?? (canMoveVerticallyFunc = new LuaCSFunction(CanMoveVertically)));
		L.RegFunction("ScrollIsBottom", scrollIsBottomFunc ?? (scrollIsBottomFunc = new LuaCSFunction(ScrollIsBottom)));
		L.RegFunction("SetDragStartedCallback", setDragStartedCallbackFunc ?? (setDragStartedCallbackFunc = new LuaCSFunction(SetDragStartedCallback)));
		L.RegFunction("SetDragFinishedCallback", setDragFinishedCallbackFunc ?? (setDragFinishedCallbackFunc = new LuaCSFunction(SetDragFinishedCallback)));
		L.RegFunction("SetMomentumMoveCallback", setMomentumMoveCallbackFunc ?? (setMomentumMoveCallbackFunc = new LuaCSFunction(SetMomentumMoveCallback)));
		L.RegFunction("SetStoppedMovingCallback", setStoppedMovingCallbackFunc ?? (setStoppedMovingCallbackFunc = new LuaCSFunction(SetStoppedMovingCallback)));
		L.RegFunction("ClearStoppedMovingCallback", clearStoppedMovingCallbackFunc ?? (clearStoppedMovingCallbackFunc = new LuaCSFunction(ClearStoppedMovingCallback)));
		L.RegFunction("SetScrollViewEnabled", setScrollViewEnabledFunc ?? (setScrollViewEnabledFunc = new LuaCSFunction(SetScrollViewEnabled)));
		L.RegFunction("UpdateScrollbars", updateScrollbarsFunc ?? (updateScrollbarsFunc = new LuaCSFunction(UpdateScrollbars)));
		L.RegFunction("SetDisableDragIfFits", setDisableDragIfFitsFunc ?? (setDisableDragIfFitsFunc = new LuaCSFunction(SetDisableDragIfFits)));
		L.RegFunction("SetDragFinishedOverHeightCallback", setDragFinishedOverHeightCallbackFunc ?? (setDragFinishedOverHeightCallbackFunc = new LuaCSFunction(SetDragFinishedOverHeightCallback)));
		L.RegFunction("SetClipOffset", setClipOffsetFunc ?? (setClipOffsetFunc = new LuaCSFunction(SetClipOffset)));
		L.RegFunction("SetClipRegion", setClipRegionFunc ?? (setClipRegionFunc = new LuaCSFunction(SetClipRegion)));
		L.RegFunction("GetViewSize", getViewSizeFunc ?? (getViewSizeFunc = new LuaCSFunction(GetViewSize)));
		L.RegFunction("GetPanelDepth", getPanelDepthFunc ?? (getPanelDepthFunc = new LuaCSFunction(GetPanelDepth)));
		L.RegFunction("SetPanelDepth", setPanelDepthFunc ?? (setPanelDepthFunc = new LuaCSFunction(SetPanelDepth)));
		L.RegFunction("AddClickCallback", addClickCallbackFunc ?? (addClickCallbackFunc = new LuaCSFunction(AddClickCallback)));
		L.RegFunction("RemoveClickCallback", removeClickCallbackFunc ?? (removeClickCallbackFunc = new LuaCSFunction(RemoveClickCallback)));
		L.RegFunction("AddSliderChangeCallback", addSliderChangeCallbackFunc ?? (addSliderChangeCallbackFunc = new LuaCSFunction(AddSliderChangeCallback)));
		L.RegFunction("RemoveSliderChangeCallback", removeSliderChangeCallbackFunc ?? (removeSliderChangeCallbackFunc = new LuaCSFunction(RemoveSliderChangeCallback)));
		L.EndStaticLibs();
	}

	/// <summary>
	/// MonoPInvokeCallback marks each static callback as callable from native code, which
	/// AOT-compiled platforms require.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocalPositionX(IntPtr L) {
		try {
			// Exactly two values are required: the GameObject and a number narrowed from Lua's
			// double to float, so precision past float is dropped.
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.SetLocalPositionX(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocalPositionY(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.SetLocalPositionY(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocalPosition(IntPtr L) {
		try {
			// Both forms take two arguments; only the type of the value in slot 2 differs.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// A GameObject in slot 2 selects the overload taking another object. This test has to
			// come first, because the else branch is taken for every other value in slot 2.
			if (count == 2 && ToLua.ToObject(L, 2) is GameObject) {
				GameObjectExtensions.SetLocalPosition(arg0, CheckGameObject(L, 2));
				return 0;
			} else if (count == 2) {
				// Any non-GameObject second argument is read with ToVector3 and forwarded as a
				// Vector3.
				GameObjectExtensions.SetLocalPosition(arg0, ToLua.ToVector3(L, 2));
				return 0;
			}
			// Reached for any count other than 2, after slot 1 has already been checked.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetLocalPosition");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalPosition(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The returned Vector3 is pushed as one Lua value, hence return 1.
			ToLua.Push(L, GameObjectExtensions.GetLocalPosition(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPosition(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Same single-result pattern as GetLocalPosition: one GameObject in, one Vector3
			// pushed out.
			ToLua.Push(L, GameObjectExtensions.GetPosition(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPosition(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Slot 2 is read with ToVector3, the conversion every Vector3 argument in this class
			// uses.
			GameObjectExtensions.SetPosition(CheckGameObject(L, 1), ToLua.ToVector3(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocalEulerAngles(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Takes exactly the GameObject and one Vector3 and pushes nothing back.
			GameObjectExtensions.SetLocalEulerAngles(CheckGameObject(L, 1), ToLua.ToVector3(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalEulerAngles(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The returned Vector3 is the only value pushed.
			ToLua.Push(L, GameObjectExtensions.GetLocalEulerAngles(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEulerAngles(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.SetEulerAngles(CheckGameObject(L, 1), ToLua.ToVector3(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocalScale(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The scale arrives as a Vector3 in slot 2, read the same way as positions.
			GameObjectExtensions.SetLocalScale(CheckGameObject(L, 1), ToLua.ToVector3(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalScale(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ToLua.Push(L, GameObjectExtensions.GetLocalScale(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActiveSafe(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The flag must be a Lua boolean, as for every bool argument read with
			// luaL_checkboolean here.
			GameObjectExtensions.SetActiveSafe(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVisible(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Same shape as SetActiveSafe: the GameObject and a Lua boolean.
			GameObjectExtensions.SetVisible(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsVisible(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The bool result goes back through lua_pushboolean as the single return value.
			LuaDLL.lua_pushboolean(L, GameObjectExtensions.IsVisible(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TransformPoint(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Takes a Vector3 in slot 2 and pushes the Vector3 the extension returns.
			ToLua.Push(L, GameObjectExtensions.TransformPoint(CheckGameObject(L, 1), ToLua.ToVector3(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InverseTransformPoint(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Same argument and result shape as TransformPoint.
			ToLua.Push(L, GameObjectExtensions.InverseTransformPoint(CheckGameObject(L, 1), ToLua.ToVector3(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyTransformFrom(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Both slots go through CheckGameObject, slot 1 first and then slot 2, so the argument
			// order in Lua matches the order passed to the extension.
			GameObjectExtensions.CopyTransformFrom(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChild(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// A Lua string in slot 2 selects the lookup by name. Any other value is checked as a
			// number and truncated to an int, so FindChild(go, 1.9) passes 1.
			if (count == 2 && ToLua.ToVarObject(L, 2) is string) {
				ToLua.PushSealed(L, GameObjectExtensions.FindChild(arg0, ToLua.CheckString(L, 2)));
				return 1;
			} else if (count == 2) {
				ToLua.PushSealed(L, GameObjectExtensions.FindChild(arg0, (int)LuaDLL.luaL_checknumber(L, 2)));
				return 1;
			}
			// Reached only when the count is not 2.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.FindChild");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSibling(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The name in slot 2 is forwarded, and whatever GameObject the extension returns is
			// pushed with PushSealed.
			ToLua.PushSealed(L, GameObjectExtensions.FindSibling(CheckGameObject(L, 1), ToLua.CheckString(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildCount(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The int result is pushed with lua_pushinteger.
			LuaDLL.lua_pushinteger(L, GameObjectExtensions.GetChildCount(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScriptEnabled(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// Two arguments pass only a flag. Three arguments insert a string in slot 2, so the
			// boolean moves to slot 3.
			if (count == 2) {
				GameObjectExtensions.SetScriptEnabled(arg0, LuaDLL.luaL_checkboolean(L, 2));
				return 0;
			} else if (count == 3) {
				GameObjectExtensions.SetScriptEnabled(arg0, ToLua.CheckString(L, 2), LuaDLL.luaL_checkboolean(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetScriptEnabled");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBoxColliderEnabled(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua boolean, exactly two values.
			GameObjectExtensions.SetBoxColliderEnabled(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddBoxCollider(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The Vector3 in slot 2 is forwarded as read.
			GameObjectExtensions.AddBoxCollider(CheckGameObject(L, 1), ToLua.ToVector3(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveBoxCollider(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Only the GameObject is taken, so exactly one value must be on the stack.
			GameObjectExtensions.RemoveBoxCollider(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParentAndRefresh(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Both values are read as GameObjects, slot 1 first and slot 2 second.
			GameObjectExtensions.SetParentAndRefresh(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetTransform(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only, and nothing is returned.
			GameObjectExtensions.ResetTransform(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Duplicate(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The GameObject returned by Duplicate is pushed with PushSealed as the single result.
			ToLua.PushSealed(L, GameObjectExtensions.Duplicate(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateChild(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded with the GameObject, and the GameObject the
			// extension returns is pushed back.
			ToLua.PushSealed(L, GameObjectExtensions.CreateChild(CheckGameObject(L, 1), ToLua.CheckString(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLayerRecursive(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is truncated to int before being forwarded, as with every int argument in
			// this class: 5.8 becomes 5 and -0.5 becomes 0.
			GameObjectExtensions.SetLayerRecursive(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSiblingIndex(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The index in slot 2 is truncated to int, so 2.7 passes 2.
			GameObjectExtensions.SetSiblingIndex(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSiblingIndex(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Takes two arguments, the second truncated to int, and pushes the int result with
			// lua_pushinteger.
			LuaDLL.lua_pushinteger(L, GameObjectExtensions.GetSiblingIndex(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWidth(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number in slot 2 is truncated to int.
			GameObjectExtensions.SetWidth(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetHeight(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Same conversion as SetWidth.
			GameObjectExtensions.SetHeight(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWidgetSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// Slots 2 and 3 are each truncated to int, so SetWidgetSize(go, 100.5, 40) passes 100
			// and 40.
			GameObjectExtensions.SetWidgetSize(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), (int)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The result is pushed with the general Push, which picks the Lua conversion from the
			// value's C# type.
			ToLua.Push(L, GameObjectExtensions.GetLocalSize(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDepth(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The depth number is truncated to int.
			GameObjectExtensions.SetDepth(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDepth(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The int result is pushed with lua_pushinteger.
			LuaDLL.lua_pushinteger(L, GameObjectExtensions.GetDepth(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAlpha(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The value is narrowed from double to float. No clamping happens here, so values
			// outside any expected range reach the extension unchanged.
			GameObjectExtensions.SetAlpha(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnimatedAlpha(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Same conversion as SetAlpha: slot 2 narrowed to float and forwarded.
			GameObjectExtensions.SetAnimatedAlpha(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetColor(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// With two arguments, any non-string in slot 2 is treated as a Color and checked as
			// one; only a Lua string selects the string overload. So a number in slot 2 fails
			// CheckObject with a type error instead of reaching the string branch.
			if (count == 2 && !(ToLua.ToVarObject(L, 2) is string)) {
				GameObjectExtensions.SetColor(arg0, (Color)ToLua.CheckObject(L, 2, typeof(Color)));
				return 0;
			} else if (count == 2) {
				GameObjectExtensions.SetColor(arg0, ToLua.CheckString(L, 2));
				return 0;
			}
			// Reached for any count other than 2.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetColor");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEffectColor(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// Same dispatch as SetColor: a string in slot 2 selects the string overload, and
			// anything else must be a Color.
			if (count == 2 && !(ToLua.ToVarObject(L, 2) is string)) {
				GameObjectExtensions.SetEffectColor(arg0, (Color)ToLua.CheckObject(L, 2, typeof(Color)));
				return 0;
			} else if (count == 2) {
				GameObjectExtensions.SetEffectColor(arg0, ToLua.CheckString(L, 2));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetEffectColor");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWidgetEnabled(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua boolean, exactly two values.
			GameObjectExtensions.SetWidgetEnabled(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpriteName(IntPtr L) {
		try {
			// Four call shapes are accepted: name; name plus a string; name plus a boolean; or
			// name, a string and a boolean.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// The name in slot 2 is checked before the count, so a call with only the GameObject
			// fails here rather than at the throw.
			string arg1 = ToLua.CheckString(L, 2);
			if (count == 2) {
				GameObjectExtensions.SetSpriteName(arg0, arg1);
				return 0;
			} else if (count == 3 && ToLua.ToVarObject(L, 3) is string) {
				GameObjectExtensions.SetSpriteName(arg0, arg1, ToLua.CheckString(L, 3));
				return 0;
			} else if (count == 3) {
				GameObjectExtensions.SetSpriteName(arg0, arg1, LuaDLL.luaL_checkboolean(L, 3));
				return 0;
			} else if (count == 4) {
				// With four arguments the string sits in slot 3 and the boolean in slot 4.
				GameObjectExtensions.SetSpriteName(arg0, arg1, ToLua.CheckString(L, 3), LuaDLL.luaL_checkboolean(L, 4));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetSpriteName");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpriteName(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The returned C# string is sent back as a Lua string.
			LuaDLL.lua_pushstring(L, GameObjectExtensions.GetSpriteName(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrySetSprite(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			// Both forms push the boolean the extension returns. The three-argument form adds a
			// Lua boolean in slot 3.
			if (count == 2) {
				LuaDLL.lua_pushboolean(L, GameObjectExtensions.TrySetSprite(arg0, arg1));
				return 1;
			} else if (count == 3) {
				LuaDLL.lua_pushboolean(L, GameObjectExtensions.TrySetSprite(arg0, arg1, LuaDLL.luaL_checkboolean(L, 3)));
				return 1;
			}
			// Reached with four or more arguments. A call with only the GameObject has already
			// failed at the CheckString above.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.TrySetSprite");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAtlas(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded with the GameObject.
			GameObjectExtensions.SetAtlas(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFlip(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is truncated to int, so 1.5 passes 1.
			GameObjectExtensions.SetFlip(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpriteSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// Slots 2 and 3 are each truncated to int before being forwarded.
			GameObjectExtensions.SetSpriteSize(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), (int)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpriteColor(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Slot 2 must be a Color. CheckObject rejects any other type with a Lua error.
			GameObjectExtensions.SetSpriteColor(CheckGameObject(L, 1), (Color)ToLua.CheckObject(L, 2, typeof(Color)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAtlasSpriteNames(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// This is the only callback here that takes no GameObject: slot 1 is a string, and the
			// result is pushed with the general Push.
			ToLua.Push(L, GameObjectExtensions.GetAtlasSpriteNames(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTextureFromFile(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded as is.
			GameObjectExtensions.SetTextureFromFile(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MakeTexturePixelPerfect(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only, and nothing is returned.
			GameObjectExtensions.MakeTexturePixelPerfect(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded as is.
			GameObjectExtensions.SetText(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// lua_pushstring sends the returned C# string back as a Lua string.
			LuaDLL.lua_pushstring(L, GameObjectExtensions.GetText(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLabelEffectColor(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Slot 2 must be a Color, checked with CheckObject like every Color argument in this
			// class.
			GameObjectExtensions.SetLabelEffectColor(CheckGameObject(L, 1), (Color)ToLua.CheckObject(L, 2, typeof(Color)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGradient(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// Only slot 2's type picks the overload, and slot 3 is then checked as the same kind.
			// For example, (go, color, "x") takes this branch and fails in CheckObject at slot 3.
			if (count == 3 && !(ToLua.ToVarObject(L, 2) is string)) {
				GameObjectExtensions.SetGradient(arg0, (Color)ToLua.CheckObject(L, 2, typeof(Color)), (Color)ToLua.CheckObject(L, 3, typeof(Color)));
				return 0;
			} else if (count == 3) {
				// Both slots must then be Lua strings.
				GameObjectExtensions.SetGradient(arg0, ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetGradient");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGradientAndEffect(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 4);
			// Exactly four values are required: the GameObject, then three Colors in slots 2 to 4,
			// passed in that order.
			GameObjectExtensions.SetGradientAndEffect(CheckGameObject(L, 1), (Color)ToLua.CheckObject(L, 2, typeof(Color)), (Color)ToLua.CheckObject(L, 3, typeof(Color)), (Color)ToLua.CheckObject(L, 4, typeof(Color)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetColorAndEffect(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// The GameObject and two Colors, in slots 2 and 3.
			GameObjectExtensions.SetColorAndEffect(CheckGameObject(L, 1), (Color)ToLua.CheckObject(L, 2, typeof(Color)), (Color)ToLua.CheckObject(L, 3, typeof(Color)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFontStyle(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The style is forwarded as a plain int truncated from the Lua number. No enum
			// conversion happens at this layer.
			GameObjectExtensions.SetFontStyle(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFontSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is truncated to int.
			GameObjectExtensions.SetFontSize(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPrintedSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The result is pushed with the general Push as the single value.
			ToLua.Push(L, GameObjectExtensions.GetPrintedSize(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOverflowMethod(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number in slot 2 is passed on as a truncated int, with no enum conversion here.
			GameObjectExtensions.SetOverflowMethod(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTruncatedText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded as is.
			GameObjectExtensions.SetTruncatedText(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInputValue(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The string in slot 2 is forwarded as is.
			GameObjectExtensions.SetInputValue(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInputValue(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The returned string is pushed with lua_pushstring.
			LuaDLL.lua_pushstring(L, GameObjectExtensions.GetInputValue(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDefaultText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.SetDefaultText(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInputType(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is forwarded as an int, with no enum conversion here.
			GameObjectExtensions.SetInputType(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSubmitCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// CheckLuaFunction wraps the function in slot 2 as a LuaFunction before it is passed
			// on with the GameObject.
			GameObjectExtensions.AddSubmitCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveSubmitCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Removal also reads the function in slot 2 through CheckLuaFunction.
			GameObjectExtensions.RemoveSubmitCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddChangeCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Same two-value shape as AddSubmitCallback: the GameObject and a Lua function.
			GameObjectExtensions.AddChangeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveChangeCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.RemoveChangeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddDragOverCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			GameObjectExtensions.AddDragOverCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearDragOverCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes only the GameObject, so exactly one value is required.
			GameObjectExtensions.ClearDragOverCallback(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddDragCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.AddDragCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearDragCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ClearDragCallback(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddPressCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.AddPressCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearPressCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ClearPressCallback(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSelectCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.AddSelectCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearSelectCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Unlike the other Clear callbacks here, this one expects two values and forwards the
			// function in slot 2 as well.
			GameObjectExtensions.ClearSelectCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetProgress(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is narrowed to float and forwarded.
			GameObjectExtensions.SetProgress(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RepositionGrid(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.RepositionGrid(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInitializeItemCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.SetInitializeItemCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetIndexRange(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// Slots 2 and 3 are each truncated to int, so SetIndexRange(go, 0, 9.9) passes 0 and
			// 9.
			GameObjectExtensions.SetIndexRange(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), (int)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWrapContentEnabled(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua boolean, exactly two values.
			GameObjectExtensions.SetWrapContentEnabled(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SortAndResetScroll(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.SortAndResetScroll(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SpringToPosition(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// The target Vector3 is read before the count is tested. The optional third number is
			// narrowed to float.
			Vector3 arg1 = ToLua.ToVector3(L, 2);
			if (count == 2) {
				GameObjectExtensions.SpringToPosition(arg0, arg1);
				return 0;
			} else if (count == 3) {
				GameObjectExtensions.SpringToPosition(arg0, arg1, (float)LuaDLL.luaL_checknumber(L, 3));
				return 0;
			}
			// Reached for one argument or for four or more.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SpringToPosition");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollPosition(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ResetScrollPosition(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollToTop(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ResetScrollToTop(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollToBottom(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ResetScrollToBottom(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollWithPivot(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is forwarded as a truncated int.
			GameObjectExtensions.ResetScrollWithPivot(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanMoveVertically(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The boolean result is pushed as the single value.
			LuaDLL.lua_pushboolean(L, GameObjectExtensions.CanMoveVertically(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollIsBottom(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The boolean result is pushed as the single value.
			LuaDLL.lua_pushboolean(L, GameObjectExtensions.ScrollIsBottom(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragStartedCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.SetDragStartedCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragFinishedCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.SetDragFinishedCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMomentumMoveCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.SetMomentumMoveCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStoppedMovingCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.SetStoppedMovingCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearStoppedMovingCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.ClearStoppedMovingCallback(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollViewEnabled(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua boolean, exactly two values.
			GameObjectExtensions.SetScrollViewEnabled(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateScrollbars(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One value only.
			GameObjectExtensions.UpdateScrollbars(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDisableDragIfFits(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua boolean, exactly two values.
			GameObjectExtensions.SetDisableDragIfFits(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragFinishedOverHeightCallback(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			// The function in slot 2 is checked before the count. A third argument adds an int,
			// truncated as elsewhere, so (go, fn, 120.6) passes 120.
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 2);
			if (count == 2) {
				GameObjectExtensions.SetDragFinishedOverHeightCallback(arg0, arg1);
				return 0;
			} else if (count == 3) {
				GameObjectExtensions.SetDragFinishedOverHeightCallback(arg0, arg1, (int)LuaDLL.luaL_checknumber(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.GameObjectExtensions.SetDragFinishedOverHeightCallback");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetClipOffset(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Slot 2 is read with ToVector2.
			GameObjectExtensions.SetClipOffset(CheckGameObject(L, 1), ToLua.ToVector2(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetClipRegion(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Slot 2 is read with ToVector4 and forwarded as a Vector4.
			GameObjectExtensions.SetClipRegion(CheckGameObject(L, 1), ToLua.ToVector4(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetViewSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The result is pushed with the general Push as the single value.
			ToLua.Push(L, GameObjectExtensions.GetViewSize(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPanelDepth(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The int result is pushed with lua_pushinteger.
			LuaDLL.lua_pushinteger(L, GameObjectExtensions.GetPanelDepth(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPanelDepth(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number is forwarded as a truncated int.
			GameObjectExtensions.SetPanelDepth(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddClickCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes only a Lua function in slot 1 and no GameObject, so Lua calls it as
			// GameObjectExtensions.AddClickCallback(fn).
			GameObjectExtensions.AddClickCallback(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveClickCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Same single-function shape as AddClickCallback.
			GameObjectExtensions.RemoveClickCallback(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSliderChangeCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.AddSliderChangeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveSliderChangeCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The GameObject and a Lua function in slot 2.
			GameObjectExtensions.RemoveSliderChangeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Shared by every callback that reads a GameObject. CheckObject raises a Lua type error when
	/// slot n holds a different type, and the cast gives the result its GameObject static type.
	/// </summary>
	static GameObject CheckGameObject(IntPtr L, int n) {
		return (GameObject)ToLua.CheckObject(L, n, typeof(GameObject));
	}
}
