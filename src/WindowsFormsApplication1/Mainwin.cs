/*
 * Windows Forms front end that classifies iris samples with two kernel SVM models read from JSON
 * files. The constructor loads the test CSV through TData, fills a grid with features and labels,
 * and selects the RBF kernel as K. Pressing Calc scores each sample with the model in
 * Trained_1.Json, and a positive score labels it Iris-setosa. Otherwise a second model from
 * Trained_2.Json separates versicolor from virginica. The grid rows and the per-sample loops both
 * rely on samples matching data.values.Count.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Diagnostics;


namespace WindowsFormsApplication1
{
    /// <summary>
    /// Model parameters stored under "par": the bias b and the weight vector w.
    /// </summary>
    public struct TParameter
    {
        public double b;
        public double[] w;
    }

    // определение делегата
    public delegate double function(double[] x1, double[] x2);


    public class Mainwin : Form
    {

        #region Дизайнер
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mainwin));
            this.bt_Calc = new System.Windows.Forms.Button();
            this.dgData = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
            this.SuspendLayout();
            // 
            // bt_Calc
            // 
            this.bt_Calc.Location = new System.Drawing.Point(556, 336);
            this.bt_Calc.Name = "bt_Calc";
            this.bt_Calc.Size = new System.Drawing.Size(142, 60);
            this.bt_Calc.TabIndex = 9;
            this.bt_Calc.Text = "Calc";
            this.bt_Calc.UseVisualStyleBackColor = true;
            this.bt_Calc.Click += new System.EventHandler(this.bt_Calc_Click);
            //
            // dgData
            //
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.AllowUserToResizeRows = false;
            this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgData.Location = new System.Drawing.Point(12, 12);
            this.dgData.Name = "dgData";
            this.dgData.ReadOnly = true;
            this.dgData.RowHeadersWidth = 50;
            this.dgData.Size = new System.Drawing.Size(686, 318);
            this.dgData.TabIndex = 57;
            //
            // Mainwin
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(706, 409);
            this.Controls.Add(this.dgData);
            this.Controls.Add(this.bt_Calc);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Mainwin";
            this.Text = "Support vector machine";
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion



        /// <summary>
        /// The grid layout assumes exactly this many features per row: columns 0-3 hold x, column 4
        /// holds y, column 5 the class and column 6 f(x).
        /// </summary>
        private const int features_in = 4; //Число входных сигналов

        public function K;

        /// <summary>
        /// The constructor replaces this with the actual row count.
        /// </summary>
        private int samples = 60;               // Общее число примеров
        private double[] lot = new double[features_in];	// Вектор x_i из обучения
        private double[] v = new double[features_in];	// Вектор v
        private double[] u = new double[features_in];	// Вектор u
        private double[] w = new double[features_in];	// Вектор w для линейного разделения
        private double b = 0.0;				// Обучаемый параметр
        private double c = 0.8f;			// Параметр регуляризации
        private double eps = 0.000001;		// Погрешность аппроксимации
        private TData data = new TData();

        System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
        private System.Windows.Forms.Button bt_Calc;
        private DataGridView dgData;

        // Конструктор класса
        public Mainwin()
        {
            int i, j;

            // Инициализация
            InitializeComponent();

            // Чтение данных из файла
            data.readData(Application.StartupPath + "\\Data_iris_test.csv");
            
            // РБФ-ядро
            K = RBF_Kernel;

            // Количество примерров
            samples = data.values.Count;

            // Создание строк в табличном процессоре
            dgData.RowCount = samples;
            // Four feature columns plus the y, class and f(x) columns.
            dgData.ColumnCount = 7;

            // Создание колонок и подстановка данных 
            for (j = 0; j < features_in; j++)
            {
                this.dgData.Columns[j].HeaderText = "x" + (j + 1).ToString();
            }
            // After the loop j equals features_in, so these three headers land on columns 4, 5 and
            // 6.
            this.dgData.Columns[j].HeaderText = "y";
            this.dgData.Columns[j + 1].HeaderText = "class";
            this.dgData.Columns[j + 2].HeaderText = "f(x)";
            for (i = 0; i < samples; i++)
            {
                this.dgData.Rows[i].HeaderCell.Value = (i + 1).ToString();
                for (j = 0; j < features_in; j++)
                {
                    DataGridViewCell cell = dgData[j, i];
                    // Rounding to 2 decimals affects only the display; the calculations use the
                    // unrounded data.
                    cell.Value = Math.Round(data.values.ElementAt(i).x[j], 2).ToString();
                }
                DataGridViewCell cell1 = dgData[j, i];
                cell1.Value = data.values.ElementAt(i).y.ToString();
            }

            for (j = 0; j < features_in; j++)
            {
                w[j] = 0.1;
            }

            // Lagrange множители
            for (i = 0; i < samples; i++)
                data.values.ElementAt(i).a = 0.0;
        }

        public double DotProduct(double[] x1, double[] x2)
        {
            return Vector.DotProduct(x1, x2);
        }

        /// <summary>
        /// Computes (x1·x2 + 0.5)^2, so a dot product of 1.5 gives 2^2 = 4.
        /// </summary>
        public double Polynomial_Kernel(double[] x1, double[] x2)
        {
            double a = 0.5; int d = 2;
            return Math.Pow(Vector.DotProduct(x1, x2) + a, d);
        }

        /// <summary>
        /// Sums the squared componentwise products, taking the length from x2; for example {1,2}
        /// and {3,1} give 9 + 4 = 13.
        /// </summary>
        public double SquareDotProduct_Kernel(double[] x1, double[] x2)
        {
            int n;
            double result = 0;
            for (n = 0; n < x2.Length; n++)
            {
                result += x1[n] * x2[n] * x1[n] * x2[n];
            }
            return result;
        }
        public double RBF_Kernel(double[] x1, double[] x2)
        {
            double sigma = 20.0f;
            double[] temp = Vector.Sub(x1, x2);
            // Gaussian exp(-|x1-x2|^2 / 20); identical vectors give 1, and a squared distance of
            // 20 gives about 0.368.
            return Math.Exp(-Vector.DotProduct(temp, temp) / sigma);
        }

        //Обработчик события нажатия на кнопку Calc
        private void bt_Calc_Click(object sender, EventArgs e)
        {
            int i, j;

            // For each sample, e = Σ y_i·a_i·K(x_i, x_j) − b − y_j over the current setting, using
            // the form's b field and not data.b.
            for (j = 0; j < samples; j++)
            {
                double result = 0;

                for (i = 0; i < data.setting.Count; i++)
                {
                    result += data.setting.ElementAt(i).y * data.setting.ElementAt(i).a * K(data.setting.ElementAt(i).x, data.values.ElementAt(j).x);
                }
                data.values.ElementAt(j).e = result - b - data.values.ElementAt(j).y;
            }

            for (i = 0; i < samples; i++)
            {
                // The file is re-read for every sample because the second stage overwrites
                // data.setting and data.b with the other model.
                data.readTrainedData(Application.StartupPath + "\\" + "Trained_1" + ".Json");
                // The score is f(x) = b + Σ y_j·a_j·K(x_j, x) over the elements with a > 0.
                double result = data.b;

                DataGridViewCell cell1 = dgData[features_in+1, i];

                for (j = 0; j < data.setting.Count; j++)
                {
                    if (data.setting.ElementAt(j).a > 0)
                    result += data.setting.ElementAt(j).y * data.setting.ElementAt(j).a * K(data.setting.ElementAt(j).x, data.values.ElementAt(i).x);
                }
                // The test is strictly positive, so a score of exactly 0 falls through to the
                // second model.
                if (result > 0)
                {
                    cell1.Value = "Iris-setosa";
                    cell1 = dgData[features_in + 2, i];
                    cell1.Value = Math.Round(result, 3).ToString();
                }
                else
                {
                    // Only samples that the first model rejected reach this step, and this model's
                    // sign chooses between the remaining two classes.
                    data.readTrainedData(Application.StartupPath + "\\" + "Trained_2" + ".Json");
                    result = data.b;
                    for (j = 0; j < data.setting.Count; j++)
                    {
                        if (data.setting.ElementAt(j).a > 0)
                        result += data.setting.ElementAt(j).y * data.setting.ElementAt(j).a * K(data.setting.ElementAt(j).x, data.values.ElementAt(i).x);
                    }
                    if (result > 0)
                    {
                        cell1.Value = "Iris-versicolor";
                    }
                    else
                    {
                        cell1.Value = "Iris-virginica";
                    }
                    // The f(x) column shows the second model's score for these samples.
                    cell1 = dgData[features_in + 2, i];
                    cell1.Value = Math.Round(result, 3).ToString();
                }
            }
        }

    }
}
