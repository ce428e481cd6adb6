/// <summary>
/// A config record that ties an id to a config class name and the path of its data.
/// </summary>
public class ConfigClassData : ConfigDataBase
{
    public int id;
    public string configClassName;
    public string configPath;
}
