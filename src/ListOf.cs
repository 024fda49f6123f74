using System.Collections.Generic;

/// <summary>
/// The game's list type: a plain List&lt;T&gt;.
/// </summary>
public class ListOf<T> : List<T> {
}
