using DevComponents.DotNetBar.Controls;

public class RadioButtonEx : CheckBoxX
{
}
