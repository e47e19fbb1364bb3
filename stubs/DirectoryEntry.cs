// Stand-in for IIS 6's metabase as ADSI shows it through System.DirectoryServices, which these machines lack.
// The metabase is the folder named by the environment variable IIS_METABASE: the path IIS://<host>/<rest> is its
// subfolder <rest>, lower-cased; a property is a file of the property's name there, holding its value; Invoke
// appends the method's name as a line to the file "invoked" there, and throws where the subfolder does not exist.
using System.IO;

namespace System.DirectoryServices
{
	public class DirectoryEntry
	{
		private string folder;

		public DirectoryEntry()
		{
		}

		public DirectoryEntry(string path)
		{
			string rest = path.Substring(path.IndexOf('/', "IIS://".Length) + 1);
			folder = Path.Combine(Environment.GetEnvironmentVariable("IIS_METABASE"), rest.ToLower());
		}

		public PropertyCollection Properties
		{
			get { return new PropertyCollection(folder); }
		}

		/// <summary>
		/// Only records the method's name and ignores args, whereas the real Invoke passes them to
		/// the ADSI method.
		/// </summary>
		public object Invoke(string methodName, params object[] args)
		{
			if(!Directory.Exists(folder))
				throw new DirectoryNotFoundException("IIS 元数据库中没有这个路径：" + folder);
			File.AppendAllText(Path.Combine(folder, "invoked"), methodName + "\n");
			return null;
		}
	}

	public class PropertyCollection
	{
		private string folder;

		public PropertyCollection(string folder)
		{
			this.folder = folder;
		}

		public PropertyValueCollection this[string propertyName]
		{
			get { return new PropertyValueCollection(Path.Combine(folder, propertyName)); }
		}
	}

	public class PropertyValueCollection
	{
		private string file;

		public PropertyValueCollection(string file)
		{
			this.file = file;
		}

		public object Value
		{
			get { return File.Exists(file) ? File.ReadAllText(file).Trim() : null; }
		}
	}
}
