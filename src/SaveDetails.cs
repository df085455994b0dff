/*
 * Save metadata that StandaloneSerialization stores as JSON in each .meta file.
 */
using System;


[Serializable]
public class SaveDetails
{
    public int title;
    public int subTitle;
    public string customName;
}
