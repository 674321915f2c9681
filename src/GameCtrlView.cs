/*
 * Empty BaseView subclass with no fields or behavior of its own.
 */
using UnityEngine;

public class GameCtrlView:BaseView
{
}
