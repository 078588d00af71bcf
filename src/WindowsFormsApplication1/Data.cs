/*
 * Loads labelled samples from a comma-separated file into values, and saves or restores trained
 * models as JSON. Each CSV row becomes a TElement whose last field is the integer label and whose
 * earlier fields are the features. writeTrainedData builds a JSON object by hand, serializing only
 * the elements with a positive multiplier plus the parameter struct. readTrainedData parses that
 * same shape through ParameterTable and refills setting and b, replacing whatever was loaded
 * before.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// One sample: feature vector x, integer label y, multiplier a, and a per-sample value e that
    /// the form's Calc handler writes.
    /// </summary>
    public class TElement
    {
        public double[] x;
        public int y;
        public double a;        // Лагранжевы множители
        public double e;
    };

    /// <summary>
    /// Deserialization target whose two field names match the "element" and "par" keys that
    /// writeTrainedData emits.
    /// </summary>
    [Serializable]
    public class ParameterTable
    {
        [System.Runtime.Serialization.DataMember]
        public TElement[] element;
        [System.Runtime.Serialization.DataMember]
        public TParameter par;
    };

    public class TData
    {
        /// <summary>
        /// Rows read from the CSV file, appended by each readData call and never cleared here.
        /// </summary>
        public Collection<TElement> values = new Collection<TElement>();
        /// <summary>
        /// Model elements from the most recent trained file, fully replaced on every
        /// readTrainedData call.
        /// </summary>
        public Collection<TElement> setting = new Collection<TElement>();
        public double b;
        public TParameter parameter = new TParameter();

        // Чтение данных из файла
        public void readData(string FileName)
        {

            // A line such as "5.1,3.5,1.4,0.2,1" gives x = {5.1, 3.5, 1.4, 0.2} and y = 1.
            foreach (string line in File.ReadLines(FileName, Encoding.Default))
            {
                int i;
                TElement element = new TElement();      // Создаем строку
                // An empty line splits into a single empty field, so x is empty and the label
                // conversion below throws a FormatException.
                string[] p = line.Split(',');             // Считываем строку

                element.x = new double[p.Length - 1];

                element.a = 0;
                for (i = 0; i < p.Length - 1; i++)
                    element.x[i] = Convert.ToDouble(p[i], CultureInfo.InvariantCulture);
                // The loop leaves i at p.Length - 1, so this reads the last field.
                element.y = Convert.ToInt32(p[i]);
                values.Add(element);
            }
        }

        public void writeTrainedData(string FileName)
        {
            int i;
            MemoryStream stream = new MemoryStream();

            byte[] desc = Encoding.ASCII.GetBytes("{\n \"element\": [");
            byte[] desc2 = Encoding.ASCII.GetBytes(",\n");
            stream.Write(desc, 0, desc.Length); // запись данных

            
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TElement));
            for (i = 0; i < values.Count; i++)
            {
                TElement element = values.ElementAt(i);
                // Only elements with a positive multiplier are written to the file, and the rest
                // are dropped.
                if (element.a > 0)
                {
                    // The separator goes before every element except the first, because the stream
                    // grows past the opening prefix only after one element has been written.
                    if (stream.Length > desc.Length) stream.Write(desc2, 0, desc2.Length);
                    serializer.WriteObject(stream, element);
                }
            }

            // These closing and opening pieces produce the "par" key that ParameterTable expects
            // when the file is read back.
            desc = Encoding.ASCII.GetBytes("],\n  \"par\": ");
            stream.Write(desc, 0, desc.Length); // запись данных

            serializer = new DataContractJsonSerializer(typeof(TParameter));
            serializer.WriteObject(stream, parameter);

            desc = Encoding.ASCII.GetBytes("\n}");
            stream.Write(desc, 0, desc.Length); // запись данных


            // FileMode.Create overwrites any existing file, and the whole buffered JSON is written
            // in a single call.
            using (FileStream file = new FileStream(FileName, FileMode.Create))
            {
                stream.Position = 0;
                file.Write(stream.ToArray(), 0, stream.ToArray().Length);
                stream.Close();
                file.Close();
            }
        }
        // Чтение данных из файла
        public void readTrainedData(string FileName)
        {
            int i, j;

            // Cleared first so that elements from an earlier model do not mix with this one.
            setting.Clear();
            using (StreamReader sr = new StreamReader(FileName))
            {
                String jsonData = sr.ReadToEnd();

                ParameterTable table = new ParameterTable();
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(table.GetType());
                table = serializer.ReadObject(ms) as ParameterTable;

                for (i = 0; i < table.element.Length; i++)
                {
                    TElement element = new TElement();
                    element.a = table.element[i].a;
                    element.y = table.element[i].y;
                    // x is copied element by element, so setting owns arrays that are independent
                    // of the deserialized table; e is not copied and stays 0.
                    element.x = new double[table.element[i].x.Length];
                    for (j = 0; j < table.element[i].x.Length; j++)
                        element.x[j] = table.element[i].x[j];
                    setting.Add(element);
                }

                // Only the bias is taken from par, and its w array is not used.
                b = table.par.b;
            }
        }
    }
}
