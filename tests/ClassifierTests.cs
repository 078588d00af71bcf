/*
 * xUnit tests for the Mainwin classifier window and its helpers. The constructor copies the data
 * and trained model files into the startup folder, and Dispose removes them again, so each test's
 * Mainwin finds them. The tests check the grid filled at start, the labels that the Calc handler
 * writes, a TData write and read round trip, the kernel functions and the Vector helpers.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

public class ClassifierTests : System.IDisposable
{
    // Mainwin reads its files from Application.StartupPath, which under the test runner is the
    // test host's folder: the program's files are put there for the tests and taken away after.
    static readonly string[] Files = { "Data_iris_test.csv", "Trained_1.Json", "Trained_2.Json" };

    public ClassifierTests()
    {
        foreach (var file in Files)
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Application.StartupPath, file), true);
    }

    public void Dispose()
    {
        foreach (var file in Files)
            File.Delete(Path.Combine(Application.StartupPath, file));
    }

    /// <summary>
    /// Searches only the form's direct controls; if dgData sat inside a container, the empty result
    /// would make [0] throw.
    /// </summary>
    static DataGridView Grid(Form form) => (DataGridView)form.Controls.Find("dgData", false)[0];

    [Fact]
    public void StartShowsTheSixtyTestSamples()
    {
        using (var form = new Mainwin())
        {
            var grid = Grid(form);
            Assert.Equal(60, grid.RowCount);
            Assert.Equal(new[] { "x1", "x2", "x3", "x4", "y", "class", "f(x)" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            // Column 4 is y; the last of the 60 rows must hold class 2.
            Assert.Equal("2", grid[4, 59].Value);
        }

        // The data file's dot decimals are read the same where the decimal separator is a comma.
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            using (var form = new Mainwin())
                Assert.Equal("4,8", Grid(form)[0, 0].Value);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void CalcLabelsTheSamplesWithTheTrainedModels()
    {
        using (var form = new Mainwin())
        {
            // The handler is private, so it is invoked by reflection with a null sender and null
            // event arguments.
            typeof(Mainwin).GetMethod("bt_Calc_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
            var names = new[] { "Iris-setosa", "Iris-versicolor", "Iris-virginica" };
            var grid = Grid(form);
            // Column 5 holds the predicted name and column 4 the true class as 0, 1 or 2, used as
            // an index into names; at least 54 of 60 rows, 90 percent, must agree.
            var right = Enumerable.Range(0, 60).Count(i => (string)grid[5, i].Value == names[int.Parse((string)grid[4, i].Value)]);
            Assert.True(right >= 54, right + " of 60");
            // double.Parse throws when a row's f(x) is not a number in the current culture, so
            // every row must carry a score.
            Assert.All(Enumerable.Range(0, 60), i => double.Parse((string)grid[6, i].Value));
        }
    }

    [Fact]
    public void WrittenModelIsReadBack()
    {
        var data = new TData();
        data.values.Add(new TElement { x = new[] { 1.0, 2.0 }, y = 1, a = 0.5 });
        data.values.Add(new TElement { x = new[] { 3.0, 4.0 }, y = -1, a = 0.25 });
        // This element has a = 0, and the assertions below expect it to be absent after reading
        // back.
        data.values.Add(new TElement { x = new[] { 5.0, 6.0 }, y = 1, a = 0 });
        data.parameter.b = -0.75;
        var file = Path.GetTempFileName();
        data.writeTrainedData(file);

        // Strict JSON: the layout itself must be valid, not only readable by a lenient reader.
        new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(File.ReadAllText(file));
        var read = new TData();
        // The assertions expect exactly two elements afterwards, so reading must replace what
        // setting held and not append to it.
        read.setting.Add(new TElement());
        read.readTrainedData(file);
        Assert.Equal(new[] { 1, -1 }, read.setting.Select(e => e.y));
        Assert.Equal(new[] { 0.5, 0.25 }, read.setting.Select(e => e.a));
        Assert.Equal(new[] { 3.0, 4.0 }, read.setting[1].x);
        Assert.Equal(-0.75, read.b);
    }

    [Fact]
    public void KernelsFollowTheirFormulas()
    {
        using (var form = new Mainwin())
        {
        var ones = new[] { 1.0, 1.0 };
        Assert.Equal(1.0, form.RBF_Kernel(ones, ones));
        // The squared distance is 4² + 2² = 20, and the expected value e⁻¹ fixes how the kernel
        // scales that distance to an exponent of -1.
        Assert.Equal(1 / System.Math.E, form.RBF_Kernel(new[] { 0.0, 0.0 }, new[] { 4.0, 2.0 }), 12);
        Assert.Equal(4.0, form.Polynomial_Kernel(new[] { 1.5, 0.0 }, ones));
        Assert.Equal(2.0, form.SquareDotProduct_Kernel(ones, ones));
        // Only as many elements as the second vector has are used: 1·1 + 2·1 = 3, and the 9 is
        // ignored.
        Assert.Equal(3.0, form.DotProduct(new[] { 1.0, 2.0, 9.0 }, ones));
        }
    }

    [Fact]
    public void VectorHelpersWorkElementWiseOverTheSecondArgument()
    {
        double[] a = { 3, 4, 7 }, b = { 1, 2 };
        // Results keep the first argument's length, but only the positions the second argument
        // covers are computed, so the third entry is 0.
        Assert.Equal(new[] { 4.0, 6.0, 0.0 }, Vector.Add(a, b));
        Assert.Equal(new[] { 2.0, 2.0, 0.0 }, Vector.Sub(a, b));
        Assert.Equal(new[] { 3.0, 8.0, 0.0 }, Vector.Mult(a, b));
        Assert.Equal(new[] { 6.0, 8.0, 14.0 }, Vector.Mult(a, 2));
        Assert.Equal(new[] { 1.5, 2.0, 3.5 }, Vector.Div(a, 2));
        // 3·1 + 4·2 = 11, and the 7 has no partner.
        Assert.Equal(11.0, Vector.DotProduct(a, b));
        Assert.Equal(5.0, Vector.Length(new[] { 3.0, 4.0 }));
        // (3−1)² + (4−2)² = 8, so the distance is √8, with the third element left out.
        Assert.Equal(System.Math.Sqrt(8), Vector.Dist(a, b));
        var copy = Vector.Assign(a);
        Vector.Clear(a);
        // Assign returns a copy, so clearing a in place leaves copy unchanged.
        Assert.Equal(new[] { 3.0, 4.0, 7.0 }, copy);
        Assert.Equal(new double[3], a);
    }
}
