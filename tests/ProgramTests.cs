/*
 * xUnit tests that call Main and the two worker classes directly, writing into fresh temporary
 * folders. They check dummy file numbering and size, cancelling before and during a run, cpu run
 * length and the usage path for a bad number.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using HwStressUtility;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void DummyNumbersPastHighestExistingFile()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "dummy_3.dat"), "");
        File.WriteAllText(Path.Combine(dir, "notes.dat"), "");

        // With dummy_3.dat present, two 1 MB files are expected as dummy_4 and dummy_5, and
        // notes.dat must not shift the numbering.
        Assert.Equal(0, Program.Main(new[] { "dummy", dir, "1", "2" }));

        Assert.Equal(1048576, new FileInfo(Path.Combine(dir, "dummy_4.dat")).Length);
        Assert.Equal(1048576, new FileInfo(Path.Combine(dir, "dummy_5.dat")).Length);
        Assert.False(File.Exists(Path.Combine(dir, "dummy_6.dat")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void CancelledDummyMakesNoFileAndStillFinishes()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var dummy = new CreateDummyFile(dir, 1, 3);
        bool finished = false;
        dummy.Finish += (sender, e) => finished = true;
        // Cancel is set before Run, so Run should write nothing yet still raise Finish.
        dummy.Cancel = true;

        dummy.Run();

        Assert.True(finished);
        Assert.Empty(Directory.GetFiles(dir));
    }

    [Fact]
    public void CpuRunsForTheGivenSeconds()
    {
        var watch = Stopwatch.StartNew();
        Assert.Equal(0, Program.Main(new[] { "cpu", "1" }));
        Assert.True(watch.Elapsed.TotalSeconds >= 1);
    }

    [Fact]
    public void CancelledCpuReturnsEarly()
    {
        var waste = new WasteCPU(60);
        Task.Run(() => { Thread.Sleep(200); waste.Canceled = true; });
        var watch = Stopwatch.StartNew();
        waste.Run();
        // Ten seconds leaves slack for scheduling yet stays far below the requested 60.
        Assert.True(watch.Elapsed.TotalSeconds < 10);
    }

    [Fact]
    public void UnparsableNumberRunsNothing()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        Assert.Equal(1, Program.Main(new[] { "dummy", dir, "x", "1" }));
        Assert.Empty(Directory.GetFiles(dir));
    }
}
