using System.Collections.Generic;

/// <summary>
/// The screens of a menu, the topmost last in; IScreen.Process receives it.
/// </summary>
public class MenuStack : Stack<IScreen>
{
}
