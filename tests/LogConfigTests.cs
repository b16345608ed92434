/*
 * Checks that Log.BugInfo writes its two texts, joined, into the dated log file. It also checks
 * that Config returns an empty string for a section the file lacks and saves both changed and new
 * sections back to the file.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class LogConfigTests
    {
        [Fact]
        public void BugInfoWritesTheDatedFile()
        {
            // Log.FileName is static, so this name stays in force for any later test that logs.
            Log.FileName = "Test_";
            Log.BugInfo("页面", "信息");
            DateTime now = DateTime.Now;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, now.ToString("yyyyMM"), "Test_" + now.ToString("dd") + ".Log");
            Assert.Contains("页面信息", File.ReadAllText(file, System.Text.Encoding.Default));
        }

        [Fact]
        public void ConfigReadsAndUpdatesSections()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<config><Port value=\":8668\" /></config>");
            Config cfg = new Config(path);
            Assert.Equal(":8668", cfg.ReadString("Port", "value"));
            Assert.Equal("", cfg.ReadString("LocalUrl", "value"));
            cfg.UpdateString("Port", "value", ":9000");
            cfg.UpdateString("LocalUrl", "value", "127.0.0.1");
            Config again = new Config(path);
            Assert.Equal(":9000", again.ReadString("Port", "value"));
            Assert.Equal("127.0.0.1", again.ReadString("LocalUrl", "value"));
        }
    }
}
