// Stand-in for PlayMaker's ActionCategory: the group an action is listed under in the editor.
using System;

namespace HutongGames.PlayMaker
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ActionCategoryAttribute : Attribute
  {
    public readonly string Category;

    public ActionCategoryAttribute(string category) { Category = category; }
  }
}
