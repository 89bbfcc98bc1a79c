// Stand-in for the Haxe standard library: sys.io.File, reading a text file.
namespace sys.io
{
  public static class File
  {
    public static string getContent(string path)
    {
      return System.IO.File.ReadAllText(path);
    }
  }
}
