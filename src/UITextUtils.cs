/*
 * Translates a fixed set of loading and dialog strings, keyed by their source text, into English
 * or Indonesian based on the device language code. Both tables are filled once, in the static
 * constructor. Get picks the table for the current code and falls back to English for any other
 * code. It returns the input unchanged when the table has no entry for it.
 */
using System.Collections.Generic;

class UITextUtils
{
	static Dictionary<string, string> strs_en;
	static Dictionary<string, string> strs_id;

	static UITextUtils()
	{
		// Add throws on a duplicate key, so each source string may appear only once per table.
		Dictionary<string, string> str = new Dictionary<string, string>();
		str.Add("正在解压游戏资源...不需要消耗流量", "Extracting the files...Not consuming your network traffic.");
		str.Add("游戏资源加载失败...", "Failed to load the game...");
		str.Add("游戏资源解压完成", "Extract the files successfully");
		str.Add("正在下载游戏资源...", "Downloading files...");
		str.Add("正在检测游戏版本...", "Checking for update...");
		str.Add("游戏资源下载失败...", "Failed to download the files...");
		str.Add("正在启动游戏...", "Starting...");
		str.Add("首次进入游戏需要初始化游戏资源,此过程不需要消耗流量", "First time entering game need to initialize game resources, this process doesn’t need data");
		str.Add("系统提示", "System Hint");
		str.Add("取消", "Cancel");
		str.Add("确认", "Confirm");
		strs_en = str;

		str = new Dictionary<string, string>();
		str.Add("正在解压游戏资源...不需要消耗流量", "Lagi dekompresi file game...Nggak makan data kok");
		str.Add("游戏资源加载失败...", "Gagal loading file game nih...");
		str.Add("游戏资源解压完成", "Selesai dekompresi file game");
		str.Add("正在下载游戏资源...", "Lagi download file game ya...");
		str.Add("正在检测游戏版本...", "Lagi periksa versi game...");
		str.Add("游戏资源下载失败...", "Gagal download file game...");
		str.Add("正在启动游戏...", "Lagi memulai game...");
		str.Add("首次进入游戏需要初始化游戏资源,此过程不需要消耗流量", "Pertama kali masuk game perlu inisialisasi resources game, proses ini tidak perlu data");
		str.Add("系统提示", "Tips Sistem");
		str.Add("取消", "Batal");
		str.Add("确认", "Yakin");
		strs_id = str;

	}

	public static string Get(string str)
	{
		Dictionary<string, string> strs;
		// The language code is read on each call rather than stored here.
		switch (Extension.DeviceInfo.GetLanguageCode())
		{
			case "en":
				strs = strs_en;
				break;
			case "id":
				strs = strs_id;
				break;
			default:
				strs = strs_en;
				break;
		}
		// Unknown strings pass through untranslated rather than failing.
		if (strs.ContainsKey(str))
		{
			return strs[str];
		}
		return str;
	}
}
