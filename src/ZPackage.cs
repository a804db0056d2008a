/*
 * Holds one parsed server message: the type letter, sequence number, result code and content,
 * tagged with the name of the server that received it. Setting content also copies it into
 * luadata, so luadata follows content unless it is assigned afterwards.
 */
using System;

public class ZPackage
{
	private string _content;
    public ZPackage()
	{
	}
	/// <summary>
	/// Assigns content through the property, so luadata is filled as well.
	/// </summary>
	public ZPackage(string ptype, int pnum, int pcode, string pcontent)
    {
        this.type = ptype;
        this.number = pnum;
        this.code = pcode;
        this.content = pcontent;
    }

    
    /// <summary>
    /// 查询信息的类型
    /// </summary>
    public String type { get; set; }

    /// <summary>
    /// 序列号
    /// </summary>
    public int number { get; set; }

    /// <summary>
    /// 返回数字码
    /// </summary>
    public int code { get; set; }

    

    /// <summary>
    /// Lua 数据  由C#组装后传给.lua的数据 （lua数据都是在C#层组装传给Lua的，为了共用代码）
    /// </summary>
    public string luadata { get; set; }

    public float time { get; set; }

    public string servername { get; set; }      //收到该消息的服务器名称


    public string content
    {
        get
        {
            return _content;
        }
        set
        {
            _content = value;   
            this.luadata = _content;
        }
    }

    public override string ToString()
    {
        return string.Format("type:{0},number:{1},code:{2},content:{3}",type,number,code,content);
    }
}
