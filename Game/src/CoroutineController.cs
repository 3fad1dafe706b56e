/*
 * Declares no members of its own; everything comes from DDOLSingleton.
 */
using UnityEngine;

public class CoroutineController : DDOLSingleton<CoroutineController>
{
    //这个是新建的协程控制脚本，不随着场景的拆卸而消失。而且它还有一个特点，就是所有其他脚本也可以使用它
}
