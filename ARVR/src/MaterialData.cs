/*
 * Holds the data for one category: its id and parent id, its name, start and end integers, a label
 * string and a list of Lable entries. Every field has a matching get/set property, and GetData
 * writes the scalar fields to the Unity log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialData
{
    public class Lable{
        private long labelId;
        private String labelName;
        /// <summary>
        /// The private constructor means instances can only be created inside Lable itself or
        /// through reflection-based creation.
        /// </summary>
        private Lable() {
        }

        public long LabelId
        {
            get { return labelId; }
            set { this.labelId = value; }
        }

        public String LabelName
        {
            get { return labelName; }
            set { this.labelName = value; }
        }
    }
    long categoryId;
    long parentId;
    string categoryName;
    int start;
    int end;
    String lables;
    List<Lable> lableList;

    public MaterialData()
    {
    }

    /// <summary>
    /// _categoryId is an int that widens into the long field, so ids above int.MaxValue have to be
    /// set through CategoryId instead.
    /// </summary>
    public MaterialData(int _categoryId, long _parentId, string _categoryName, int _start, int _end, string _lables, List<Lable> _lableList)
    {
        categoryId = _categoryId;
        parentId = _parentId;
        categoryName = _categoryName;
        start = _start;
        end = _end;
        lables = _lables;
        lableList = _lableList;
    }

    public List<Lable> LableList
    {
        get { return lableList; }
        set { this.lableList = value; }
    }

    public long CategoryId
    {
        get { return categoryId; }
        set { this.categoryId = value; }
    }

    public long ParentId
    {
        get { return parentId; }
        set { this.parentId = value; }
    }



    public string CategoryName
    {
        get { return categoryName; }
        set { this.categoryName = value; }
    }
    public int Start
    {
        get { return start; }
        set { this.start = value; }
    }

    public int End
    {
        get { return end; }
        set { this.end = value; }
    }

    public String Lables
    {
        get { return lables; }
        set { this.lables = value; }
    }
    /// <summary>
    /// Only logs the values and returns nothing. LableList is not printed.
    /// </summary>
    public void GetData()
    {
        Debug.Log("CategoryId = " + CategoryId);
        Debug.Log("ParentId = " + ParentId);
        Debug.Log("CategoryName = " + CategoryName);
        Debug.Log("Start = " + Start);
        Debug.Log("End = " + End);
        Debug.Log("Lables = " + Lables);
    }



}
