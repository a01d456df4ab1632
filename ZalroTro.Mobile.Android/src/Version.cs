/*
 * Holds build metadata: branch, commit hash, build time and working-tree status lines. Current
 * parses the embedded JSON each time it is read, so every access returns a new instance.
 */
using System;
using System.Collections.Generic;
namespace ZalroTro.Mobile.Android
{
    public class Version
    {
		public string    ActiveBranch   { get; set; }
		public string    GitHash        { get; set; }
		public DateTimeOffset BuildDateTime  { get; set; }
		public IEnumerable<string>    GitPorcelains  { get; set; }

		public static
		Version Current => Newtonsoft.Json.JsonConvert.DeserializeObject<Version>(@"
{
  ""ActiveBranch"": ""release/android_3.32.326_2022-10-12"",
  ""GitHash"": ""2f88ea11a6a65fc3b68b9ca30bd98b4be1308715"",
  ""BuildDateTime"": ""2022-10-11T21:16:23-04:00"",
  ""GitPorcelains"": [
    null
  ]
}
					");
	}
}
