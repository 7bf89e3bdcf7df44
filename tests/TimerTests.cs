/*
 * Runs NTimerS on the wall clock. Pump calls Update every couple of milliseconds for a set real
 * time, and the tests check firing order, removal and pooling of finished entries, and that a
 * zero-interval entry cannot hang Update. A last test covers NColor0 colours and NLanguageE0
 * strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RENNOTIA;
using UnityEngine;
using Xunit;
using Entry = RENNOTIA.NTimerS.NTimerGDate;

// 9: NTimerS 按真实时钟运行
public class TimerTests : TestBase
{
    static void Pump(NTimerS timer, int ms)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.ElapsedMilliseconds < ms)
        {
            timer.Update();
            Thread.Sleep(2);
        }
    }

    [Fact]
    public void EntriesRunInTimeOrderAndRecycle()
    {
        var timer = new NTimerS();
        var log = new List<string>();
        // From the expected order the arguments read as interval, run count (0 for no limit),
        // callback and first delay: E's delay of -1 puts its first run one interval in, at 160 ms,
        // and F's 0 runs it on the first Update.
        Entry once = timer.Add(0, 1, t => log.Add("A"), 0.36f);
        timer.RunDelay(0.08f, t => log.Add("B"));
        timer.Run(0.24f, 3, t => log.Add("C"), 0.2f);
        Entry kept = timer.RunDelay_My(0.28f, t => log.Add("D"));
        Entry stop = timer.Add(0.16f, 0, t => log.Add("E"), -1);
        timer.Add(0.04f, 0, t => { log.Add("F"); timer.Remove(t); }, 0);
        Pump(timer, 400);
        // Removing E between the two pumps stops it after its 320 ms run.
        timer.Remove(stop);
        Pump(timer, 400);
        // F 0, B 80, E 160, C 200, D 280, E 320, A 360, C 440, C 680 (E 停在 400)
        Assert.Equal("F,B,E,C,D,E,A,C,C", string.Join(",", log));
        Assert.Empty(timer._timerGs);

        // 完成的条目回到池里 (isRemove 且无回调), 调用者保留的不回收
        Assert.True(once.isRemove && once._runFn == null);
        Assert.True(stop.isRemove && stop._runFn == null);
        Assert.False(kept.isRemove);
        Assert.NotNull(kept._runFn);
        var reused = new List<Entry>();
        // GetItem is static, so other entries may sit ahead of once in the pool; up to 100 draws
        // give it room to come back out.
        for (int i = 0; i < 100 && !reused.Contains(once); i++)
        {
            reused.Add(NTimerS.GetItem());
        }
        Assert.Contains(once, reused);
        Assert.False(once.isRemove || !once.autoRecycle);
    }

    // 间隔 0 的无限条目: 每次 Update 执行一次, Update 要返回
    [Fact]
    public void ZeroIntervalEntryRunsOncePerUpdate()
    {
        var timer = new NTimerS();
        int runs = 0;
        timer.Add(0, 0, t => runs++, 0);
        // Update runs on a worker task with a 3 s limit, so an Update that never returns fails the
        // test instead of hanging it.
        bool done = Task.Run(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(2);
                timer.Update();
            }
        }).Wait(3000);
        Assert.True(done, "Update did not return");
        Assert.Equal(3, runs);
    }

    [Fact]
    public void ColorAndLanguage()
    {
        Color c = NColor0.NewColor(254, 0, 51);
        // Components are 0–255 values divided by 255, with alpha 1 when left out: 51 / 255 = 0.2.
        Assert.Equal(new[] { 254 / 255f, 0f, 0.2f, 1f }, new[] { c.r, c.g, c.b, c.a });
        Assert.Equal(0f, NColor0.NewColor(255, 255, 255, 0).a);
        Assert.Equal(126 / 255f, NColor0.AshingText.r);

        EmLanguage keep = NLanguageE0.C;
        var texts = new HashSet<string>();
        foreach (EmLanguage l in new[] { EmLanguage.chs, EmLanguage.cht, EmLanguage.en })
        {
            NLanguageE0.C = l;
            Assert.NotEmpty(NLanguageE0.Get());
            texts.Add(NLanguageE0.Get());
        }
        Assert.Equal(3, texts.Count);
        NLanguageE0.C = (EmLanguage)7;
        Assert.Equal(string.Empty, NLanguageE0.Get());
        // C is static, so it is put back for the tests that follow.
        NLanguageE0.C = keep;
    }
}
