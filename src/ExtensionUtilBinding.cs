/*
 * Publishes ExtensionUtil's static helpers to Lua as a library table named ExtensionUtil, with one
 * callback per function. Each callback reads its arguments from stack index 1 upward, converts
 * them with the matching tolua check, calls the ExtensionUtil method of the same name, and pushes
 * at most one result. Every GameObject argument passes through CheckGameObject, and Lua numbers
 * are narrowed to int or float where the method needs it. Functions with an optional trailing
 * argument choose their overload by argument count. Lua functions passed in reach ExtensionUtil as
 * LuaFunction references, which it may keep and call later.
 */
using System;
using UnityEngine;
using Extension;
using LuaInterface;

// Lua bindings for Extension.ExtensionUtil (a static library).
public class ExtensionUtilBinding
{
	/// <summary>
	/// One cached delegate per exported function. The static fields keep each delegate alive while
	/// Lua holds its native pointer, and let Register reuse it on another LuaState.
	/// </summary>
	static LuaCSFunction getAppManagerFunc;
	static LuaCSFunction getLuaManagerFunc;
	static LuaCSFunction getViewManagerFunc;
	static LuaCSFunction getGameManagerFunc;
	static LuaCSFunction getResManagerFunc;
	static LuaCSFunction getNetManagerFunc;
	static LuaCSFunction getSoundManagerFunc;
	static LuaCSFunction getLoadManagerFunc;
	static LuaCSFunction collectGarbageFunc;
	static LuaCSFunction getDataPathFunc;
	static LuaCSFunction getStreamingAssetsUrlFunc;
	static LuaCSFunction getResLoadPathFunc;
	static LuaCSFunction getPlatformIdFunc;
	static LuaCSFunction computeMd5Func;
	static LuaCSFunction computeFileMd5Func;
	static LuaCSFunction generateUniqueIdFunc;
	static LuaCSFunction getUnixTimestampFunc;
	static LuaCSFunction quitApplicationFunc;
	static LuaCSFunction loadFileBufferFunc;
	static LuaCSFunction formatLongRoundedFunc;
	static LuaCSFunction formatLongTruncatedFunc;
	static LuaCSFunction formatLongMillionsFunc;
	static LuaCSFunction formatDoubleShortFunc;
	static LuaCSFunction parseAbbreviatedNumberFunc;
	static LuaCSFunction formatWithThousandsFunc;
	static LuaCSFunction formatSizeKbFunc;
	static LuaCSFunction openUrlFunc;
	static LuaCSFunction openWebUrlFunc;
	static LuaCSFunction truncateStringFunc;
	static LuaCSFunction getFileNameWithoutExtensionFunc;
	static LuaCSFunction loadGameObjectFunc;
	static LuaCSFunction instantiatePrefabFunc;
	static LuaCSFunction rotateVectorAroundZFunc;
	static LuaCSFunction showVideoAdsFunc;
	static LuaCSFunction playVideoAdsFunc;
	static LuaCSFunction stopVideoAdsFunc;
	static LuaCSFunction resetScrollChildPositionsFunc;
	static LuaCSFunction setScrollUpdateItemCallbackFunc;
	static LuaCSFunction playEndlessScrollFunc;
	static LuaCSFunction setEndlessScrollSpeedFunc;
	static LuaCSFunction stopEndlessScrollFunc;
	static LuaCSFunction setSmoothScrollUpdateItemCallbackFunc;
	static LuaCSFunction playSmoothScrollFunc;
	static LuaCSFunction setSmoothScrollSpeedFunc;
	static LuaCSFunction stopSmoothScrollFunc;
	static LuaCSFunction getSmoothScrollMoveStateFunc;
	static LuaCSFunction getSmoothScrollStopDistanceFunc;
	static LuaCSFunction setSmoothScrollStoppedCallbackFunc;
	static LuaCSFunction resetScrollItemsPosFunc;
	static LuaCSFunction updateTextureMaskFunc;
	static LuaCSFunction resetTextureMaskFunc;
	static LuaCSFunction createDragPokerFunc;
	static LuaCSFunction destroyDragPokerFunc;
	static LuaCSFunction createDragSlotBarFunc;
	static LuaCSFunction startSpriteFillProgressFunc;
	static LuaCSFunction playSpriteFillFunc;
	static LuaCSFunction stopSpriteFillFunc;
	static LuaCSFunction startSpriteFillProgressWithCallbackFunc;
	static LuaCSFunction setUserPhotoFunc;
	static LuaCSFunction loadUserPhotoFunc;
	static LuaCSFunction copyUserPhotoEasingFunc;
	static LuaCSFunction setTextureImageFunc;
	static LuaCSFunction clearTextureImageFunc;
	static LuaCSFunction clearTextureCacheFunc;
	static LuaCSFunction clearMainTextureFunc;
	static LuaCSFunction setTextureFromCacheOrLoadFunc;
	static LuaCSFunction setDragSwapItemEnableFunc;
	static LuaCSFunction setDragSwapItemCallbackFunc;
	static LuaCSFunction swapDragObjectsFunc;
	static LuaCSFunction setSwapScrollInitializeCallbackFunc;
	static LuaCSFunction setSwapScrollMaxIndexFunc;
	static LuaCSFunction resetSwapScrollPositionsFunc;
	static LuaCSFunction resetSwapScrollToBottomFunc;
	static LuaCSFunction resetSwapScrollToIndexFunc;
	static LuaCSFunction deleteSwapScrollItemFunc;
	static LuaCSFunction updateSwapScrollItemsFunc;
	static LuaCSFunction addSwapScrollChildFunc;
	static LuaCSFunction resetSwapScrollAwakeFunc;
	static LuaCSFunction getSwapScrollListBottomDirectionFunc;
	static LuaCSFunction moveSwapItemToCenterFunc;
	static LuaCSFunction setSwapMoveTypeFunc;
	static LuaCSFunction bindDragScrollViewFunc;
	static LuaCSFunction doAutoLayoutAdaptionFunc;
	static LuaCSFunction getAutoLayoutLastItemPosFunc;
	static LuaCSFunction addAutoLayoutWidgetFunc;
	static LuaCSFunction setRollingScrollInitializeCallbackFunc;
	static LuaCSFunction startRollingAutoScrollFunc;
	static LuaCSFunction resetRollingScrollPositionsFunc;
	static LuaCSFunction invokeOnUrlClickFunc;
	static LuaCSFunction setExpandScrollInitializeCallbackFunc;
	static LuaCSFunction setExpandScrollMaxIndexFunc;
	static LuaCSFunction resetExpandScrollPositionsFunc;
	static LuaCSFunction resetExpandScrollToBottomFunc;
	static LuaCSFunction expandScrollItemFunc;
	static LuaCSFunction playFillAmountProgressFunc;
	static LuaCSFunction stopFillAmountProgressFunc;
	static LuaCSFunction setFillAmountLuaCallbackFunc;
	static LuaCSFunction playRotationAnimationFunc;
	static LuaCSFunction playBallCollisionFunc;
	static LuaCSFunction resetBallCollisionFunc;
	static LuaCSFunction resetSwapOrderRollPositionsFunc;
	static LuaCSFunction playSwapOrderRollFunc;
	static LuaCSFunction setSwapOrderRollSpeedFunc;
	static LuaCSFunction addClickListenerFunc;
	static LuaCSFunction removeClickListenerFunc;
	static LuaCSFunction getMousePositionFunc;
	static LuaCSFunction getScreenWidthFunc;
	static LuaCSFunction getScreenHeightFunc;
	static LuaCSFunction formatIfNotEmptyFunc;
	static LuaCSFunction parseHtmlColorFunc;

	/// <summary>
	/// Every RegFunction call sits between BeginStaticLibs and EndStaticLibs, so each becomes a
	/// field of the ExtensionUtil table under the same name as its callback.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("ExtensionUtil");
		L.RegFunction("GetAppManager", getAppManagerFunc ?? (getAppManagerFunc = new LuaCSFunction(GetAppManager)));
		L.RegFunction("GetLuaManager", getLuaManagerFunc ?? (getLuaManagerFunc = new LuaCSFunction(GetLuaManager)));
		L.RegFunction("GetViewManager", getViewManagerFunc ?? (getViewManagerFunc = new LuaCSFunction(GetViewManager)));
		L.RegFunction("GetGameManager", getGameManagerFunc ?? (getGameManagerFunc = new LuaCSFunction(GetGameManager)));
		L.RegFunction("GetResManager", getResManagerFunc ?? (getResManagerFunc = new LuaCSFunction(GetResManager)));
		L.RegFunction("GetNetManager", getNetManagerFunc ?? (getNetManagerFunc = new LuaCSFunction(GetNetManager)));
		L.RegFunction("GetSoundManager", getSoundManagerFunc ?? (getSoundManagerFunc = new LuaCSFunction(GetSoundManager)));
		L.RegFunction("GetLoadManager", getLoadManagerFunc ?? (getLoadManagerFunc = new LuaCSFunction(GetLoadManager)));
		L.RegFunction("CollectGarbage", collectGarbageFunc ?? (collectGarbageFunc = new LuaCSFunction(CollectGarbage)));
		L.RegFunction("GetDataPath", getDataPathFunc ?? (getDataPathFunc = new LuaCSFunction(GetDataPath)));
		L.RegFunction("GetStreamingAssetsUrl", getStreamingAssetsUrlFunc ?? (getStreamingAssetsUrlFunc = new LuaCSFunction(GetStreamingAssetsUrl)));
		L.RegFunction("GetResLoadPath", getResLoadPathFunc ?? (getResLoadPathFunc = new LuaCSFunction(GetResLoadPath)));
		L.RegFunction("GetPlatformId", getPlatformIdFunc ?? (getPlatformIdFunc = new LuaCSFunction(GetPlatformId)));
		L.RegFunction("ComputeMd5", computeMd5Func ?? (computeMd5Func = new LuaCSFunction(ComputeMd5)));
		L.RegFunction("ComputeFileMd5", computeFileMd5Func ?? (computeFileMd5Func = new LuaCSFunction(ComputeFileMd5)));
		L.RegFunction("GenerateUniqueId", generateUniqueIdFunc ?? (generateUniqueIdFunc = new LuaCSFunction(GenerateUniqueId)));
		L.RegFunction("GetUnixTimestamp", getUnixTimestampFunc ?? (getUnixTimestampFunc = new LuaCSFunction(GetUnixTimestamp)));
		L.RegFunction("QuitApplication", quitApplicationFunc ?? (quitApplicationFunc = new LuaCSFunction(QuitApplication)));
		L.RegFunction("LoadFileBuffer", loadFileBufferFunc ?? (loadFileBufferFunc = new LuaCSFunction(LoadFileBuffer)));
		L.RegFunction("FormatLongRounded", formatLongRoundedFunc ?? (formatLongRoundedFunc = new LuaCSFunction(FormatLongRounded)));
		L.RegFunction("FormatLongTruncated", formatLongTruncatedFunc ?? (formatLongTruncatedFunc = new LuaCSFunction(FormatLongTruncated)));
		L.RegFunction("FormatLongMillions", formatLongMillionsFunc ?? (formatLongMillionsFunc = new LuaCSFunction(FormatLongMillions)));
		L.RegFunction("FormatDoubleShort", formatDoubleShortFunc ?? (formatDoubleShortFunc = new LuaCSFunction(FormatDoubleShort)));
		L.RegFunction("ParseAbbreviatedNumber", parseAbbreviatedNumberFunc ?? (parseAbbreviatedNumberFunc = new LuaCSFunction(ParseAbbreviatedNumber)));
		L.RegFunction("FormatWithThousands", formatWithThousandsFunc ?? (formatWithThousandsFunc = new LuaCSFunction(FormatWithThousands)));
		L.RegFunction("FormatSizeKb", formatSizeKbFunc ?? (formatSizeKbFunc = new LuaCSFunction(FormatSizeKb)));
		L.RegFunction("OpenUrl", openUrlFunc ?? (openUrlFunc = new LuaCSFunction(OpenUrl)));
		L.RegFunction("OpenWebUrl", openWebUrlFunc ?? (openWebUrlFunc = new LuaCSFunction(OpenWebUrl)));
		L.RegFunction("TruncateString", truncateStringFunc ?? (truncateStringFunc = new LuaCSFunction(TruncateString)));
		L.RegFunction("GetFileNameWithoutExtension", getFileNameWithoutExtensionFunc ?? (getFileNameWithoutExtensionFunc = new LuaCSFunction(GetFileNameWithoutExtension)));
		L.RegFunction("LoadGameObject", loadGameObjectFunc ?? (loadGameObjectFunc = new LuaCSFunction(LoadGameObject)));
		L.RegFunction("InstantiatePrefab", instantiatePrefabFunc ?? (instantiatePrefabFunc = new LuaCSFunction(InstantiatePrefab)));
		L.RegFunction("RotateVectorAroundZ", rotateVectorAroundZFunc ?? (rotateVectorAroundZFunc = new LuaCSFunction(RotateVectorAroundZ)));
		L.RegFunction("ShowVideoAds", showVideoAdsFunc ?? (showVideoAdsFunc = new LuaCSFunction(ShowVideoAds)));
		L.RegFunction("PlayVideoAds", playVideoAdsFunc ?? (playVideoAdsFunc = new LuaCSFunction(PlayVideoAds)));
		L.RegFunction("StopVideoAds", stopVideoAdsFunc ?? (stopVideoAdsFunc = new LuaCSFunction(StopVideoAds)));
		L.RegFunction("ResetScrollChildPositions", resetScrollChildPositionsFunc ?? (resetScrollChildPositionsFunc = new LuaCSFunction(ResetScrollChildPositions)));
		L.RegFunction("SetScrollUpdateItemCallback", setScrollUpdateItemCallbackFunc ?? (setScrollUpdateItemCallbackFunc = new LuaCSFunction(SetScrollUpdateItemCallback)));
		L.RegFunction("PlayEndlessScroll", playEndlessScrollFunc ?? (playEndlessScrollFunc = new LuaCSFunction(PlayEndlessScroll)));
		L.RegFunction("SetEndlessScrollSpeed", setEndlessScrollSpeedFunc ?? (setEndlessScrollSpeedFunc = new LuaCSFunction(SetEndlessScrollSpeed)));
		L.RegFunction("StopEndlessScroll", stopEndlessScrollFunc ?? (stopEndlessScrollFunc = new LuaCSFunction(StopEndlessScroll)));
		L.RegFunction("SetSmoothScrollUpdateItemCallback", setSmoothScrollUpdateItemCallbackFunc ?? (setSmoothScrollUpdateItemCallbackFunc = new LuaCSFunction(SetSmoothScrollUpdateItemCallback)));
		L.RegFunction("PlaySmoothScroll", playSmoothScrollFunc ?? (playSmoothScrollFunc = new LuaCSFunction(PlaySmoothScroll)));
		L.RegFunction("SetSmoothScrollSpeed", setSmoothScrollSpeedFunc ?? (setSmoothScrollSpeedFunc = new LuaCSFunction(SetSmoothScrollSpeed)));
		L.RegFunction("StopSmoothScroll", stopSmoothScrollFunc ?? (stopSmoothScrollFunc = new LuaCSFunction(StopSmoothScroll)));
		L.RegFunction("GetSmoothScrollMoveState", getSmoothScrollMoveStateFunc ?? (getSmoothScrollMoveStateFunc = new LuaCSFunction(GetSmoothScrollMoveState)));
		L.RegFunction("GetSmoothScrollStopDistance", getSmoothScrollStopDistanceFunc ?? (getSmoothScrollStopDistanceFunc = new LuaCSFunction(GetSmoothScrollStopDistance)));
		L.RegFunction("SetSmoothScrollStoppedCallback", setSmoothScrollStoppedCallbackFunc ?? (setSmoothScrollStoppedCallbackFunc = new LuaCSFunction(SetSmoothScrollStoppedCallback)));
		L.RegFunction("ResetScrollItemsPos", resetScrollItemsPosFunc ?? (resetScrollItemsPosFunc = new LuaCSFunction(ResetScrollItemsPos)));
		L.RegFunction("UpdateTextureMask", updateTextureMaskFunc ?? (updateTextureMaskFunc = new LuaCSFunction(UpdateTextureMask)));
		L.RegFunction("ResetTextureMask", resetTextureMaskFunc ?? (resetTextureMaskFunc = new LuaCSFunction(ResetTextureMask)));
		L.RegFunction("CreateDragPoker", createDragPokerFunc ?? (createDragPokerFunc = new LuaCSFunction(CreateDragPoker)));
		L.RegFunction("DestroyDragPoker", destroyDragPokerFunc ?? (destroyDragPokerFunc = new LuaCSFunction(DestroyDragPoker)));
		L.RegFunction("CreateDragSlotBar", createDragSlotBarFunc ?? (createDragSlotBarFunc = new LuaCSFunction(CreateDragSlotBar)));
		L.RegFunction("StartSpriteFillProgress", startSpriteFillProgressFunc ?? (startSpriteFillProgressFunc = new LuaCSFunction(StartSpriteFillProgress)));
		L.RegFunction("PlaySpriteFill", playSpriteFillFunc ?? (playSpriteFillFunc = new LuaCSFunction(PlaySpriteFill)));
		L.RegFunction("StopSpriteFill", stopSpriteFillFunc ?? (stopSpriteFillFunc = new LuaCSFunction(StopSpriteFill)));
		L.RegFunction("StartSpriteFillProgressWithCallback", startSpriteFillProgressWithCallbackFunc ?? (startSpriteFillProgressWithCallbackFunc = new LuaCSFunction(StartSpriteFillProgressWithCallback)));
		L.RegFunction("SetUserPhoto", setUserPhotoFunc ?? (setUserPhotoFunc = new LuaCSFunction(SetUserPhoto)));
		L.RegFunction("LoadUserPhoto", loadUserPhotoFunc ?? (loadUserPhotoFunc = new LuaCSFunction(LoadUserPhoto)));
		L.RegFunction("CopyUserPhotoEasing", copyUserPhotoEasingFunc ?? (copyUserPhotoEasingFunc = new LuaCSFunction(CopyUserPhotoEasing)));
		L.RegFunction("SetTextureImage", setTextureImageFunc ?? (setTextureImageFunc = new LuaCSFunction(SetTextureImage)));
		L.RegFunction("ClearTextureImage", clearTextureImageFunc ?? (clearTextureImageFunc = new LuaCSFunction(ClearTextureImage)));
		L.RegFunction("ClearTextureCache", clearTextureCacheFunc ?? (clearTextureCacheFunc = new LuaCSFunction(ClearTextureCache)));
		L.RegFunction("ClearMainTexture", clearMainTextureFunc ?? (clearMainTextureFunc = new LuaCSFunction(ClearMainTexture)));
		L.RegFunction("SetTextureFromCacheOrLoad", setTextureFromCacheOrLoadFunc ?? (setTextureFromCacheOrLoadFunc = new LuaCSFunction(SetTextureFromCacheOrLoad)));
		L.RegFunction("SetDragSwapItemEnable", setDragSwapItemEnableFunc ?? (setDragSwapItemEnableFunc = new LuaCSFunction(SetDragSwapItemEnable)));
		L.RegFunction("SetDragSwapItemCallback", setDragSwapItemCallbackFunc ?? (setDragSwapItemCallbackFunc = new LuaCSFunction(SetDragSwapItemCallback)));
		L.RegFunction("SwapDragObjects", swapDragObjectsFunc ?? (swapDragObjectsFunc = new LuaCSFunction(SwapDragObjects)));
		L.RegFunction("SetSwapScrollInitializeCallback", setSwapScrollInitializeCallbackFunc ?? (setSwapScrollInitializeCallbackFunc = new LuaCSFunction(SetSwapScrollInitializeCallback)));
		L.RegFunction("SetSwapScrollMaxIndex", setSwapScrollMaxIndexFunc ?? (setSwapScrollMaxIndexFunc = new LuaCSFunction(SetSwapScrollMaxIndex)));
		L.RegFunction("ResetSwapScrollPositions", resetSwapScrollPositionsFunc ?? (resetSwapScrollPositionsFunc = new LuaCSFunction(ResetSwapScrollPositions)));
		L.RegFunction("ResetSwapScrollToBottom", resetSwapScrollToBottomFunc ?? (resetSwapScrollToBottomFunc = new LuaCSFunction(ResetSwapScrollToBottom)));
		L.RegFunction("ResetSwapScrollToIndex", resetSwapScrollToIndexFunc ?? (resetSwapScrollToIndexFunc = new LuaCSFunction(ResetSwapScrollToIndex)));
		L.RegFunction("DeleteSwapScrollItem", deleteSwapScrollItemFunc ?? (deleteSwapScrollItemFunc = new LuaCSFunction(DeleteSwapScrollItem)));
		L.RegFunction("UpdateSwapScrollItems", updateSwapScrollItemsFunc ?? (updateSwapScrollItemsFunc = new LuaCSFunction(UpdateSwapScrollItems)));
		L.RegFunction("AddSwapScrollChild", addSwapScrollChildFunc ?? (addSwapScrollChildFunc = new LuaCSFunction(AddSwapScrollChild)));
		L.RegFunction("ResetSwapScrollAwake", resetSwapScrollAwakeFunc ?? (resetSwapScrollAwakeFunc = new LuaCSFunction(ResetSwapScrollAwake)));
		L.RegFunction("GetSwapScrollListBottomDirection", getSwapScrollListBottomDirectionFunc ?? (getSwapScrollListBottomDirectionFunc = new LuaCSFunction(GetSwapScrollListBottomDirection)));
		L.RegFunction("MoveSwapItemToCenter", moveSwapItemToCenterFunc ?? (moveSwapItemToCenterFunc = new LuaCSFunction(MoveSwapItemToCenter)));
		L.RegFunction("SetSwapMoveType", setSwapMoveTypeFunc ?? (setSwapMoveTypeFunc = new LuaCSFunction(SetSwapMoveType)));
		L.RegFunction("BindDragScrollView", bindDragScrollViewFunc ?? (bindDragScrollViewFunc = new LuaCSFunction(BindDragScrollView)));
		L.RegFunction("DoAutoLayoutAdaption", doAutoLayoutAdaptionFunc ?? (doAutoLayoutAdaptionFunc = new LuaCSFunction(DoAutoLayoutAdaption)));
		L.RegFunction("GetAutoLayoutLastItemPos", getAutoLayoutLastItemPosFunc ?? (getAutoLayoutLastItemPosFunc = new LuaCSFunction(GetAutoLayoutLastItemPos)));
		L.RegFunction("AddAutoLayoutWidget", addAutoLayoutWidgetFunc ?? (addAutoLayoutWidgetFunc = new LuaCSFunction(AddAutoLayoutWidget)));
		L.RegFunction("SetRollingScrollInitializeCallback", setRollingScrollInitializeCallbackFunc ?? (setRollingScrollInitializeCallbackFunc = new LuaCSFunction(SetRollingScrollInitializeCallback)));
		L.RegFunction("StartRollingAutoScroll", startRollingAutoScrollFunc ?? (startRollingAutoScrollFunc = new LuaCSFunction(StartRollingAutoScroll)));
		L.RegFunction("ResetRollingScrollPositions", resetRollingScrollPositionsFunc ?? (resetRollingScrollPositionsFunc = new LuaCSFunction(ResetRollingScrollPositions)));
		L.RegFunction("InvokeOnUrlClick", invokeOnUrlClickFunc ?? (invokeOnUrlClickFunc = new LuaCSFunction(InvokeOnUrlClick)));
		L.RegFunction("SetExpandScrollInitializeCallback", setExpandScrollInitializeCallbackFunc ?? (setExpandScrollInitializeCallbackFunc = new LuaCSFunction(SetExpandScrollInitializeCallback)));
		L.RegFunction("SetExpandScrollMaxIndex", setExpandScrollMaxIndexFunc ?? (setExpandScrollMaxIndexFunc = new LuaCSFunction(SetExpandScrollMaxIndex)));
		L.RegFunction("ResetExpandScrollPositions", resetExpandScrollPositionsFunc ?? (resetExpandScrollPositionsFunc = new LuaCSFunction(ResetExpandScrollPositions)));
		L.RegFunction("ResetExpandScrollToBottom", resetExpandScrollToBottomFunc ?? (resetExpandScrollToBottomFunc = new LuaCSFunction(ResetExpandScrollToBottom)));
		L.RegFunction("ExpandScrollItem", expandScrollItemFunc ?? (expandScrollItemFunc = new LuaCSFunction(ExpandScrollItem)));
		L.RegFunction("PlayFillAmountProgress", playFillAmountProgressFunc ?? (playFillAmountProgressFunc = new LuaCSFunction(PlayFillAmountProgress)));
		L.RegFunction("StopFillAmountProgress", stopFillAmountProgressFunc ?? (stopFillAmountProgressFunc = new LuaCSFunction(StopFillAmountProgress)));
		L.RegFunction("SetFillAmountLuaCallback", setFillAmountLuaCallbackFunc ?? (setFillAmountLuaCallbackFunc = new LuaCSFunction(SetFillAmountLuaCallback)));
		L.RegFunction("PlayRotationAnimation", playRotationAnimationFunc ?? (playRotationAnimationFunc = new LuaCSFunction(PlayRotationAnimation)));
		L.RegFunction("PlayBallCollision", playBallCollisionFunc ?? (playBallCollisionFunc = new LuaCSFunction(PlayBallCollision)));
		L.RegFunction("ResetBallCollision", resetBallCollisionFunc ?? (resetBallCollisionFunc = new LuaCSFunction(ResetBallCollision)));
		L.RegFunction("ResetSwapOrderRollPositions", resetSwapOrderRollPositionsFunc ?? (resetSwapOrderRollPositionsFunc = new LuaCSFunction(ResetSwapOrderRollPositions)));
		L.RegFunction("PlaySwapOrderRoll", playSwapOrderRollFunc ?? (playSwapOrderRollFunc = new LuaCSFunction(PlaySwapOrderRoll)));
		L.RegFunction("SetSwapOrderRollSpeed", setSwapOrderRollSpeedFunc ?? (setSwapOrderRollSpeedFunc = new LuaCSFunction(SetSwapOrderRollSpeed)));
		L.RegFunction("AddClickListener", addClickListenerFunc ?? (addClickListenerFunc = new LuaCSFunction(AddClickListener)));
		L.RegFunction("RemoveClickListener", removeClickListenerFunc ?? (removeClickListenerFunc = new LuaCSFunction(RemoveClickListener)));
		L.RegFunction("GetMousePosition", getMousePositionFunc ?? (getMousePositionFunc = new LuaCSFunction(GetMousePosition)));
		L.RegFunction("GetScreenWidth", getScreenWidthFunc ?? (getScreenWidthFunc = new LuaCSFunction(GetScreenWidth)));
		L.RegFunction("GetScreenHeight", getScreenHeightFunc ?? (getScreenHeightFunc = new LuaCSFunction(GetScreenHeight)));
		L.RegFunction("FormatIfNotEmpty", formatIfNotEmptyFunc ?? (formatIfNotEmptyFunc = new LuaCSFunction(FormatIfNotEmpty)));
		L.RegFunction("ParseHtmlColor", parseHtmlColorFunc ?? (parseHtmlColorFunc = new LuaCSFunction(ParseHtmlColor)));
		L.EndStaticLibs();
	}

	/// <summary>
	/// Takes no arguments, so it must be called with a dot; ExtensionUtil:GetAppManager() would
	/// pass the table and fail the count check. The returned object is pushed with ToLua.Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAppManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetAppManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as GetAppManager: no arguments, and the returned object is pushed as the single
	/// result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLuaManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetLuaManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; whatever GetViewManager returns is pushed with ToLua.Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetViewManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetViewManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the object from GetGameManager is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGameManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetGameManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the object from GetResManager is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetResManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the object from GetNetManager is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNetManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetNetManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the object from GetSoundManager is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSoundManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetSoundManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the object from GetLoadManager is pushed as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLoadManager(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetLoadManager());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no arguments and pushes nothing, so the Lua call returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CollectGarbage(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ExtensionUtil.CollectGarbage();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the string from GetDataPath is pushed with lua_pushstring.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDataPath(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, ExtensionUtil.GetDataPath());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the string from GetStreamingAssetsUrl is the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStreamingAssetsUrl(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, ExtensionUtil.GetStreamingAssetsUrl());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the string from GetResLoadPath is the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResLoadPath(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, ExtensionUtil.GetResLoadPath());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The id is pushed with lua_pushinteger, so Lua receives an integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformId(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushinteger(L, ExtensionUtil.GetPlatformId());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Exactly one argument, checked as a string; the string that ComputeMd5 returns is passed back
	/// unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ComputeMd5(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushstring(L, ExtensionUtil.ComputeMd5(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The single string argument goes to ComputeFileMd5 unchanged; any exception it throws comes
	/// back to the script as a Lua error through the catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ComputeFileMd5(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushstring(L, ExtensionUtil.ComputeFileMd5(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the string from GenerateUniqueId is the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GenerateUniqueId(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, ExtensionUtil.GenerateUniqueId());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The result is pushed with lua_pushnumber, so Lua receives it as a floating-point number
	/// whatever its C# numeric type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUnixTimestamp(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushnumber(L, ExtensionUtil.GetUnixTimestamp());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments and no results; the call goes straight to ExtensionUtil.QuitApplication.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QuitApplication(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ExtensionUtil.QuitApplication();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string argument; the returned value is pushed with ToLua.Push using the overload that
	/// matches its C# type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadFileBuffer(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ToLua.Push(L, ExtensionUtil.LoadFileBuffer(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatLongRounded(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// tolua_checkint64 reads a full 64-bit integer, so an int64 value such as
			// 9007199254740993 reaches the formatter exactly, which a double could not hold.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatLongRounded(LuaDLL.tolua_checkint64(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatLongTruncated(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Same 64-bit read as FormatLongRounded, with the formatted string pushed back.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatLongTruncated(LuaDLL.tolua_checkint64(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatLongMillions(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Same 64-bit read as FormatLongRounded, with the formatted string pushed back.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatLongMillions(LuaDLL.tolua_checkint64(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatDoubleShort(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The number is passed as a double without narrowing.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatDoubleShort(LuaDLL.luaL_checknumber(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseAbbreviatedNumber(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes one string and pushes the parsed result as a Lua number.
			LuaDLL.lua_pushnumber(L, ExtensionUtil.ParseAbbreviatedNumber(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatWithThousands(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Same 64-bit read as FormatLongRounded, with the formatted string pushed back.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatWithThousands(LuaDLL.tolua_checkint64(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatSizeKb(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The Lua number is narrowed to float before the call, so a value like 1536.7 arrives
			// as the nearest float.
			LuaDLL.lua_pushstring(L, ExtensionUtil.FormatSizeKb((float)LuaDLL.luaL_checknumber(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenUrl(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One string argument and no results.
			ExtensionUtil.OpenUrl(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenWebUrl(IntPtr L) {
		try {
			// The URL at index 1 is checked before the count is tested. One argument runs the
			// single-parameter overload. With two, the second must be a Lua function and is passed
			// on as a LuaFunction. Any other count raises the error below.
			int count = LuaDLL.lua_gettop(L);
			string arg0 = ToLua.CheckString(L, 1);
			if (count == 1) {
				ExtensionUtil.OpenWebUrl(arg0);
				return 0;
			} else if (count == 2) {
				ExtensionUtil.OpenWebUrl(arg0, ToLua.CheckLuaFunction(L, 2));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.OpenWebUrl");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TruncateString(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The length at index 2 is truncated to int, so TruncateString(s, 5.8) passes 5.
			LuaDLL.lua_pushstring(L, ExtensionUtil.TruncateString(ToLua.CheckString(L, 1), (int)LuaDLL.luaL_checknumber(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFileNameWithoutExtension(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// One string in, one string out, with no conversion on either side.
			LuaDLL.lua_pushstring(L, ExtensionUtil.GetFileNameWithoutExtension(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadGameObject(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// PushSealed pushes the result using its compile-time type rather than inspecting its
			// runtime type.
			ToLua.PushSealed(L, ExtensionUtil.LoadGameObject(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InstantiatePrefab(IntPtr L) {
		try {
			// The GameObject at index 1 is checked before the count is tested. One argument uses
			// the single-parameter overload, two add a required boolean, and any other count
			// raises the error below.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			if (count == 1) {
				ToLua.PushSealed(L, ExtensionUtil.InstantiatePrefab(arg0));
				return 1;
			} else if (count == 2) {
				ToLua.PushSealed(L, ExtensionUtil.InstantiatePrefab(arg0, LuaDLL.luaL_checkboolean(L, 2)));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.InstantiatePrefab");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RotateVectorAroundZ(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Index 1 is read with ToVector3, the only argument here not taken through a Check
			// call. The angle at index 2 is narrowed to float, and the resulting vector is pushed
			// back.
			ToLua.Push(L, ExtensionUtil.RotateVectorAroundZ(ToLua.ToVector3(L, 1), (float)LuaDLL.luaL_checknumber(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowVideoAds(IntPtr L) {
		try {
			// The Lua function at index 1 is required in both forms. A second argument, when
			// present, must be a boolean. More than two arguments raise the error below.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 1);
			if (count == 1) {
				ExtensionUtil.ShowVideoAds(arg0);
				return 0;
			} else if (count == 2) {
				ExtensionUtil.ShowVideoAds(arg0, LuaDLL.luaL_checkboolean(L, 2));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.ShowVideoAds");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVideoAds(IntPtr L) {
		try {
			// No arguments and no results.
			ToLua.CheckArgsCount(L, 0);
			ExtensionUtil.PlayVideoAds();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopVideoAds(IntPtr L) {
		try {
			// No arguments and no results.
			ToLua.CheckArgsCount(L, 0);
			ExtensionUtil.StopVideoAds();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollChildPositions(IntPtr L) {
		try {
			// Takes only the GameObject and returns nothing.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetScrollChildPositions(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollUpdateItemCallback(IntPtr L) {
		try {
			// The Lua function is handed over as a LuaFunction reference, which keeps it
			// referenced from C# for as long as that reference is kept.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetScrollUpdateItemCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayEndlessScroll(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The second argument is truncated to int, so 2.5 passes 2.
			ExtensionUtil.PlayEndlessScroll(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEndlessScrollSpeed(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The speed is truncated to int before the call, so fractional speeds lose their
			// fraction.
			ExtensionUtil.SetEndlessScrollSpeed(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopEndlessScroll(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes only the GameObject.
			ExtensionUtil.StopEndlessScroll(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSmoothScrollUpdateItemCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ExtensionUtil.SetSmoothScrollUpdateItemCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySmoothScroll(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The second argument is truncated to int before the call.
			ExtensionUtil.PlaySmoothScroll(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSmoothScrollSpeed(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The speed is truncated to int, so 3.9 passes 3.
			ExtensionUtil.SetSmoothScrollSpeed(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopSmoothScroll(IntPtr L) {
		try {
			// The boolean is optional. One argument calls the single-parameter overload, two pass
			// a checked boolean, and any other count raises the error below.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			if (count == 1) {
				ExtensionUtil.StopSmoothScroll(arg0);
				return 0;
			} else if (count == 2) {
				ExtensionUtil.StopSmoothScroll(arg0, LuaDLL.luaL_checkboolean(L, 2));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.StopSmoothScroll");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSmoothScrollMoveState(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The state is pushed as an integer, so scripts compare it against numbers.
			LuaDLL.lua_pushinteger(L, ExtensionUtil.GetSmoothScrollMoveState(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSmoothScrollStopDistance(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The distance is pushed with lua_pushnumber as a floating-point value.
			LuaDLL.lua_pushnumber(L, ExtensionUtil.GetSmoothScrollStopDistance(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSmoothScrollStoppedCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ExtensionUtil.SetSmoothScrollStoppedCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollItemsPos(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The second argument is converted to an int array by CheckObjectArray<int>, which
			// raises a Lua error when it cannot convert it.
			ExtensionUtil.ResetScrollItemsPos(CheckGameObject(L, 1), ToLua.CheckObjectArray<int>(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateTextureMask(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 4);
			// Four arguments in a fixed order: a GameObject, two numbers truncated to int, then a
			// required boolean.
			ExtensionUtil.UpdateTextureMask(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), (int)LuaDLL.luaL_checknumber(L, 3), LuaDLL.luaL_checkboolean(L, 4));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetTextureMask(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes only the GameObject.
			ExtensionUtil.ResetTextureMask(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateDragPoker(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ExtensionUtil.CreateDragPoker(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyDragPoker(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The flag cannot be left out, since the count must be exactly two and index 2 must be
			// a boolean.
			ExtensionUtil.DestroyDragPoker(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateDragSlotBar(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ExtensionUtil.CreateDragSlotBar(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartSpriteFillProgress(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// The number at index 2 is narrowed to float, and the Lua function at index 3 is
			// required.
			ExtensionUtil.StartSpriteFillProgress(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2), ToLua.CheckLuaFunction(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySpriteFill(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The number at index 2 is narrowed to float before the call.
			ExtensionUtil.PlaySpriteFill(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopSpriteFill(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// Takes only the GameObject.
			ExtensionUtil.StopSpriteFill(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartSpriteFillProgressWithCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// Same argument shape as StartSpriteFillProgress: a GameObject, a number narrowed to
			// float, and a required Lua function.
			ExtensionUtil.StartSpriteFillProgressWithCallback(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2), ToLua.CheckLuaFunction(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUserPhoto(IntPtr L) {
		try {
			// The three leading arguments are read before the count is tested. Three arguments use
			// the overload without a callback, four add a LuaFunction, and any other count raises
			// the error below.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg2 = ToLua.CheckString(L, 3);
			if (count == 3) {
				ExtensionUtil.SetUserPhoto(arg0, arg1, arg2);
				return 0;
			} else if (count == 4) {
				ExtensionUtil.SetUserPhoto(arg0, arg1, arg2, ToLua.CheckLuaFunction(L, 4));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.SetUserPhoto");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadUserPhoto(IntPtr L) {
		try {
			// Exactly three arguments: a GameObject, a string and a Lua function.
			ToLua.CheckArgsCount(L, 3);
			ExtensionUtil.LoadUserPhoto(CheckGameObject(L, 1), ToLua.CheckString(L, 2), ToLua.CheckLuaFunction(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyUserPhotoEasing(IntPtr L) {
		try {
			// Two GameObjects, each type-checked, then a string and a Lua function, for exactly
			// four arguments.
			ToLua.CheckArgsCount(L, 4);
			ExtensionUtil.CopyUserPhotoEasing(CheckGameObject(L, 1), CheckGameObject(L, 2), ToLua.CheckString(L, 3), ToLua.CheckLuaFunction(L, 4));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTextureImage(IntPtr L) {
		try {
			// Same pattern as SetUserPhoto: the GameObject and string are read first. Two
			// arguments use the overload without a callback, three add a LuaFunction, and any
			// other count raises the error below.
			int count = LuaDLL.lua_gettop(L);
			GameObject arg0 = CheckGameObject(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			if (count == 2) {
				ExtensionUtil.SetTextureImage(arg0, arg1);
				return 0;
			} else if (count == 3) {
				ExtensionUtil.SetTextureImage(arg0, arg1, ToLua.CheckLuaFunction(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.SetTextureImage");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTextureImage(IntPtr L) {
		try {
			// A GameObject and a string, both required.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.ClearTextureImage(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTextureCache(IntPtr L) {
		try {
			// The only texture helper here that takes no GameObject, just one string.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ClearTextureCache(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearMainTexture(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ClearMainTexture(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTextureFromCacheOrLoad(IntPtr L) {
		try {
			// A GameObject and a string, both required.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetTextureFromCacheOrLoad(CheckGameObject(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragSwapItemEnable(IntPtr L) {
		try {
			// Index 2 must be a boolean.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetDragSwapItemEnable(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragSwapItemCallback(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetDragSwapItemCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwapDragObjects(IntPtr L) {
		try {
			// Three GameObjects, type-checked in order from index 1; the first one that fails
			// stops the call before SwapDragObjects runs.
			ToLua.CheckArgsCount(L, 3);
			ExtensionUtil.SwapDragObjects(CheckGameObject(L, 1), CheckGameObject(L, 2), CheckGameObject(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSwapScrollInitializeCallback(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetSwapScrollInitializeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSwapScrollMaxIndex(IntPtr L) {
		try {
			// The index is truncated to int, so 9.99 passes 9.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetSwapScrollMaxIndex(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSwapScrollPositions(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetSwapScrollPositions(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSwapScrollToBottom(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetSwapScrollToBottom(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSwapScrollToIndex(IntPtr L) {
		try {
			// The index is truncated toward zero, so -0.5 passes 0.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.ResetSwapScrollToIndex(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeleteSwapScrollItem(IntPtr L) {
		try {
			// Two GameObjects, both type-checked before the call.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.DeleteSwapScrollItem(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateSwapScrollItems(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.UpdateSwapScrollItems(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSwapScrollChild(IntPtr L) {
		try {
			// Two GameObjects, passed in the order given.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.AddSwapScrollChild(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSwapScrollAwake(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetSwapScrollAwake(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSwapScrollListBottomDirection(IntPtr L) {
		try {
			// The direction is pushed as an integer.
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushinteger(L, ExtensionUtil.GetSwapScrollListBottomDirection(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveSwapItemToCenter(IntPtr L) {
		try {
			// Five arguments in a fixed order: a GameObject, a boolean, two numbers truncated to
			// int, and a number narrowed to float.
			ToLua.CheckArgsCount(L, 5);
			ExtensionUtil.MoveSwapItemToCenter(CheckGameObject(L, 1), LuaDLL.luaL_checkboolean(L, 2), (int)LuaDLL.luaL_checknumber(L, 3), (int)LuaDLL.luaL_checknumber(L, 4), (float)LuaDLL.luaL_checknumber(L, 5));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSwapMoveType(IntPtr L) {
		try {
			// The type value is truncated to int before the call.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetSwapMoveType(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BindDragScrollView(IntPtr L) {
		try {
			// Both arguments must be GameObjects, and they are passed in the order given.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.BindDragScrollView(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoAutoLayoutAdaption(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.DoAutoLayoutAdaption(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAutoLayoutLastItemPos(IntPtr L) {
		try {
			// The result is pushed with ToLua.Push, using the overload that matches its C# type.
			ToLua.CheckArgsCount(L, 1);
			ToLua.Push(L, ExtensionUtil.GetAutoLayoutLastItemPos(CheckGameObject(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddAutoLayoutWidget(IntPtr L) {
		try {
			// Two GameObjects, both type-checked.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.AddAutoLayoutWidget(CheckGameObject(L, 1), CheckGameObject(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRollingScrollInitializeCallback(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetRollingScrollInitializeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartRollingAutoScroll(IntPtr L) {
		try {
			// The second argument is truncated to int before the call.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.StartRollingAutoScroll(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetRollingScrollPositions(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetRollingScrollPositions(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvokeOnUrlClick(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.InvokeOnUrlClick(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetExpandScrollInitializeCallback(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetExpandScrollInitializeCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetExpandScrollMaxIndex(IntPtr L) {
		try {
			// A GameObject, a number truncated to int, and a required boolean.
			ToLua.CheckArgsCount(L, 3);
			ExtensionUtil.SetExpandScrollMaxIndex(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), LuaDLL.luaL_checkboolean(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetExpandScrollPositions(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetExpandScrollPositions(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetExpandScrollToBottom(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetExpandScrollToBottom(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ExpandScrollItem(IntPtr L) {
		try {
			// Same shape as SetExpandScrollMaxIndex: a GameObject, an int-truncated number and a
			// boolean.
			ToLua.CheckArgsCount(L, 3);
			ExtensionUtil.ExpandScrollItem(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2), LuaDLL.luaL_checkboolean(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayFillAmountProgress(IntPtr L) {
		try {
			// A GameObject, two numbers each narrowed to float, and a required boolean.
			ToLua.CheckArgsCount(L, 4);
			ExtensionUtil.PlayFillAmountProgress(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2), (float)LuaDLL.luaL_checknumber(L, 3), LuaDLL.luaL_checkboolean(L, 4));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopFillAmountProgress(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.StopFillAmountProgress(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFillAmountLuaCallback(IntPtr L) {
		try {
			// GameObject plus a required Lua function, passed on as a LuaFunction reference.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetFillAmountLuaCallback(CheckGameObject(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayRotationAnimation(IntPtr L) {
		try {
			// The number at index 2 is narrowed to float.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.PlayRotationAnimation(CheckGameObject(L, 1), (float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayBallCollision(IntPtr L) {
		try {
			// A GameObject, a string and a required Lua function.
			ToLua.CheckArgsCount(L, 3);
			ExtensionUtil.PlayBallCollision(CheckGameObject(L, 1), ToLua.CheckString(L, 2), ToLua.CheckLuaFunction(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetBallCollision(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetBallCollision(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSwapOrderRollPositions(IntPtr L) {
		try {
			// Takes only the GameObject.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.ResetSwapOrderRollPositions(CheckGameObject(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySwapOrderRoll(IntPtr L) {
		try {
			// The second argument is truncated to int before the call.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.PlaySwapOrderRoll(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSwapOrderRollSpeed(IntPtr L) {
		try {
			// The speed is truncated to int before the call.
			ToLua.CheckArgsCount(L, 2);
			ExtensionUtil.SetSwapOrderRollSpeed(CheckGameObject(L, 1), (int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddClickListener(IntPtr L) {
		try {
			// The only argument is a Lua function; no GameObject is involved.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.AddClickListener(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveClickListener(IntPtr L) {
		try {
			// Counterpart of AddClickListener: one Lua function argument and no results.
			ToLua.CheckArgsCount(L, 1);
			ExtensionUtil.RemoveClickListener(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMousePosition(IntPtr L) {
		try {
			// No arguments; the position is pushed with ToLua.Push.
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, ExtensionUtil.GetMousePosition());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScreenWidth(IntPtr L) {
		try {
			// No arguments; the width is pushed as a Lua integer.
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushinteger(L, ExtensionUtil.GetScreenWidth());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScreenHeight(IntPtr L) {
		try {
			// No arguments; the height is pushed as a Lua integer.
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushinteger(L, ExtensionUtil.GetScreenHeight());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FormatIfNotEmpty(IntPtr L) {
		try {
			// Variadic: index 1 is the format string, and every later argument is copied with
			// ToVarObject into an array of length count - 1.
			int count = LuaDLL.lua_gettop(L);
			if (count >= 1) {
				object[] arg1 = new object[count - 1];
				// For FormatIfNotEmpty(f, 3, "x") the count is 3, so the array holds the two
				// values from indices 2 and 3. A lone string gives an empty array, and a call with
				// no arguments raises the error below.
				for (int i = 0; i < arg1.Length; i++) arg1[i] = ToLua.ToVarObject(L, 2 + i);
				LuaDLL.lua_pushstring(L, ExtensionUtil.FormatIfNotEmpty(ToLua.CheckString(L, 1), arg1));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Extension.ExtensionUtil.FormatIfNotEmpty");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseHtmlColor(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The parsed value is pushed with PushObject, the generic object path.
			ToLua.PushObject(L, ExtensionUtil.ParseHtmlColor(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Shared by every callback above that takes a GameObject. CheckObject verifies the value at
	/// index n against GameObject and raises a Lua error otherwise, and the cast then only changes
	/// the static type.
	/// </summary>
	static GameObject CheckGameObject(IntPtr L, int n) {
		return (GameObject)ToLua.CheckObject(L, n, typeof(GameObject));
	}
}
