using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SystemClass;

namespace BL
{
    /// <summary>
    /// The start: reads the database settings, logs in through blLogin, then runs typed commands
    /// "ClassName Method args..." on the BL classes, created as a screen creates them.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            General.GetDatabaseInfo();
            Console.Write("Login name: ");
            string loginName = Console.ReadLine();
            Console.Write("Password: ");
            string password = Console.ReadLine();
            string ErrorMsg = "";
            long UserID;
            try
            {
                using (BL.Main.blLogin objLogin = new BL.Main.blLogin(General.ConnectionString, General.objSystemDef, General.objReturnTypes))
                    UserID = objLogin.blValidateLogin(loginName, password, ref ErrorMsg, General.gblstrVersionNo);
            }
            catch (Exception)
            {
                // blValidateLogin has shown its message (ErrorHandling) before passing the error on.
                return 1;
            }
            if (UserID <= 0)
            {
                Console.WriteLine(ErrorMsg);
                return 1;
            }
            RunCommands(Console.In, Console.Out);
            return 0;
        }

        /// <summary>
        /// Reads commands, one a line, until "exit" or the end of input: a BL class, one of its
        /// public methods and the arguments (text in double quotes may hold spaces). A DataSet
        /// argument is the path of an XML file, read into the parameter's own DataSet type (a DataTable argument likewise). Prints
        /// what the method returns (a DataSet as its XML) and the values of its ref/out parameters.
        /// </summary>
        internal static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
                if (words.Length == 0)
                    continue;
                if (words[0] == "exit")
                    break;
                try
                {
                    output.WriteLine(RunCommand(words, output));
                }
                catch (Exception ex)
                {
                    output.WriteLine((ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message);
                }
            }
        }

        static string RunCommand(string[] words, TextWriter output)
        {
            if (words.Length < 2)
                return "Usage: ClassName Method args...";
            // A class whose screen hands it values first names them in brackets: blSchemeMaster(S).
            Match name = Regex.Match(words[0], @"^([\w.]+)(?:\((.*)\))?$");
            string className = name.Groups[1].Value;
            string[] ctorArgs = name.Groups[2].Success ? name.Groups[2].Value.Split(',') : new string[0];
            Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.IsClass && (t.Name == className || t.FullName == className) && t.Namespace != null && t.Namespace.StartsWith("BL"));
            if (type == null)
                return "No class " + words[0];
            string[] args = words.Skip(2).ToArray();
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == words[1]))
            {
                ParameterInfo[] pars = method.GetParameters();
                if (args.Length > pars.Length || args.Length < pars.Count(p => !p.IsOptional))
                    continue;
                object[] values = new object[pars.Length];
                bool converted = true;
                for (int i = 0; i < pars.Length && converted; i++)
                {
                    Type pType = pars[i].ParameterType.IsByRef ? pars[i].ParameterType.GetElementType() : pars[i].ParameterType;
                    if (i >= args.Length)
                        values[i] = pars[i].IsOptional ? pars[i].DefaultValue : null;
                    else
                        converted = TryConvert(args[i], pType, out values[i]);
                }
                if (!converted)
                    continue;
                object target = method.IsStatic ? null : CreateClass(type, ctorArgs);
                object result = method.Invoke(target, values);
                for (int i = 0; i < pars.Length; i++)
                    if (pars[i].ParameterType.IsByRef)
                        output.WriteLine(pars[i].Name + " = " + Show(values[i]));
                return method.ReturnType == typeof(void) ? "Done." : Show(result);
            }
            return "No method " + words[1] + " of " + type.Name + " takes these arguments.";
        }

        /// <summary>
        /// Creates the class as a screen does: with the values the screen hands it first (ctorArgs),
        /// then the connection string, objSystemDef and objReturnTypes; a class that takes no
        /// connection gets the values alone.
        /// </summary>
        static object CreateClass(Type type, string[] ctorArgs)
        {
            ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (bool withConnection in new[] { true, false })
                foreach (ConstructorInfo ctor in ctors)
                {
                    ParameterInfo[] pars = ctor.GetParameters();
                    if (pars.Length != ctorArgs.Length + (withConnection ? 3 : 0) || (withConnection && (pars[pars.Length - 3].ParameterType != typeof(string)
                        || pars[pars.Length - 2].ParameterType != typeof(SystemDef) || pars[pars.Length - 1].ParameterType != typeof(ReturnTypes))))
                        continue;
                    object[] values = new object[pars.Length];
                    bool converted = true;
                    for (int i = 0; i < ctorArgs.Length && converted; i++)
                        converted = TryConvert(ctorArgs[i], pars[i].ParameterType, out values[i]);
                    if (!converted)
                        continue;
                    if (withConnection)
                    {
                        values[pars.Length - 3] = General.ConnectionString;
                        values[pars.Length - 2] = General.objSystemDef;
                        values[pars.Length - 1] = General.objReturnTypes;
                    }
                    return ctor.Invoke(values);
                }
            throw new MissingMethodException("No constructor of " + type.Name + " takes these values.");
        }

        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string) || type == typeof(object))
                    value = text;
                else if (typeof(DataSet).IsAssignableFrom(type))
                {
                    DataSet ds = (DataSet)Activator.CreateInstance(type, true);
                    ds.ReadXml(text);
                    value = ds;
                }
                else if (typeof(DataTable).IsAssignableFrom(type))
                {
                    // A DataTable argument is the path of an XML file holding the table.
                    DataSet ds = new DataSet();
                    ds.ReadXml(text);
                    DataTable dt = (DataTable)Activator.CreateInstance(type, true);
                    dt.Merge(ds.Tables[0], false, MissingSchemaAction.Add);
                    value = dt;
                }
                else if (type.IsEnum)
                    value = Enum.Parse(type, text, true);
                else if (type == typeof(DateTime))
                    value = DateTime.Parse(text, CultureInfo.InvariantCulture);
                else if (type == typeof(char))
                    value = text.Length == 1 ? text[0] : throw new FormatException();
                else
                    value = Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }

        static string Show(object value)
        {
            if (value is DataSet ds)
                return ds.GetXml();
            if (value is DataTable dt)
            {
                StringWriter sw = new StringWriter();
                dt.WriteXml(sw);
                return sw.ToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
