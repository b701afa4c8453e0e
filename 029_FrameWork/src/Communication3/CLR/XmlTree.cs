/*
 * Managed wrapper over a native XML tree node. A tree is either built from text and owned, or
 * wrapped from an existing pointer without ownership, as with GetChild and GetParent results.
 * Query and edit methods forward to native node calls on the held pointer. GetOutput renders the
 * node into a temporary wide buffer. Attaching a child takes responsibility for its native node
 * away from the child wrapper.
 */
namespace FrameWork.Communication3.CLR;

using System;
using System.Runtime.ExceptionServices;
using FrameWork.xml;

public partial class XmlTree : IDisposable {
  private unsafe tree* m_pUnmanagedXmlTree = null;
  private bool m_ownsUnmanagedXmlTree = false;

  public unsafe XmlTree(tree* ut) {
    this.m_ownsUnmanagedXmlTree = false;
    this.m_pUnmanagedXmlTree = ut;
  }

  public unsafe XmlTree(Char* xml_data)
  {
      m_ownsUnmanagedXmlTree = true;
      // Same pattern as Xml: a null allocation leaves the pointer null, and a throwing constructor
      // frees the block and rethrows.
      void* memory = WRAP_new(0x70);//112
      tree* constructed;
      try
      {
          if (memory != null)
              constructed = FrameWork_xml_tree___ctor_xml_2(memory, xml_data, -1);
          else
              constructed = null;
          m_pUnmanagedXmlTree = constructed;
      }
      catch
      {
          WRAP_delete(memory);
          throw;
      }

  }

  public unsafe XmlTree(SByte* xml_data)
  {
      m_ownsUnmanagedXmlTree = true;
      void* memory = WRAP_new(0x70);//112
      tree* constructed;
      try
      {
          if (memory != null)
              constructed = FrameWork_xml_tree___ctor_xml_2(memory, xml_data, -1);
          else
              constructed = null;
          m_pUnmanagedXmlTree = constructed;
      }
      catch
      {
          WRAP_delete(memory);
          throw;
      }
  }

  private void DestructorCli() {
    this.DestructorCli_impl();
  }

  private unsafe void DestructorCli_impl() {
    if (this.m_ownsUnmanagedXmlTree) {
      if (this.m_pUnmanagedXmlTree != null) {
        FrameWork_xml_tree___dtor_xml(this.m_pUnmanagedXmlTree);
        WRAP_delete(this.m_pUnmanagedXmlTree);
        this.m_pUnmanagedXmlTree = null;
      }
    }
  }

  /// <summary>
  /// Returns the raw pointer without changing ownership.
  /// </summary>
  public unsafe tree* GetUnmanagedPointer() {
    return this.m_pUnmanagedXmlTree;
  }

  public unsafe void Clear() {
    FrameWork_xml_tree_clear_node(this.m_pUnmanagedXmlTree);
  }

  public unsafe String Type() {
    return new String(FrameWork_xml_tree_type_node(this.m_pUnmanagedXmlTree));
  }

  public unsafe int NoParameters() {
    return FrameWork_xml_tree_no_parameters_node(this.m_pUnmanagedXmlTree);
  }

  public unsafe String Text() {
    return new String(FrameWork_xml_tree_text_node(this.m_pUnmanagedXmlTree));
  }

  public unsafe int NoChildren() {
    return FrameWork_xml_tree_no_children_node(this.m_pUnmanagedXmlTree);
  }

  public unsafe XmlTree GetChild(Int32 idx) {
    // The child wrapper does not own its node, so disposing it leaves the tree intact.
    return new XmlTree(FrameWork_xml_tree_child_node(this.m_pUnmanagedXmlTree, idx));
  }

  public unsafe XmlTree GetParent() {
    tree* parent = FrameWork_xml_tree_parent_node(this.m_pUnmanagedXmlTree);
    if (parent != null)
      return new XmlTree(parent);
    // Returns null when the native call reports no parent.
    return null; 
  }

  public unsafe void RemoveAllParameters() {
    FrameWork_xml_tree_remove_no_parameters_node(this.m_pUnmanagedXmlTree);
  }

  public unsafe void RemoveAllChildren() {
    FrameWork_xml_tree_remove_children_node(this.m_pUnmanagedXmlTree);
  }

  public unsafe void AddChild(XmlTree newChild) {
    // Clearing the flag means that disposing newChild afterwards will not destroy the node just
    // attached under this tree.
    newChild.m_ownsUnmanagedXmlTree = false;
    FrameWork_xml_tree_add_child_node(this.m_pUnmanagedXmlTree, newChild.m_pUnmanagedXmlTree);
  }

  public unsafe void SetChild(int idx, XmlTree newChild) {
    newChild.m_ownsUnmanagedXmlTree = false;
    FrameWork_xml_tree_set_child_node(this.m_pUnmanagedXmlTree, idx, newChild.m_pUnmanagedXmlTree);
  }

  public unsafe String GetOutput()
  {
      // Example: an output size of 10 gives count 11 and byteCount 22, room for 11 UTF-16 chars
      // including the terminator. Counts above 0x7FFFFFFFFFFFFFFF saturate to the largest request
      // instead of wrapping when doubled.
      UInt64 count = (UInt64)(FrameWork_xml_tree_out_size_node(m_pUnmanagedXmlTree) + 1);
      UInt64 byteCount;
      if (count <= 0x7FFFffffffffffff)
          byteCount = count * 2;
      else
          byteCount = 0xFFFFffffffffffff;

      Char* buff = (Char*)WRAP_CALL__Znwy(byteCount);
      FrameWork_xml_tree_out_node_2(this.m_pUnmanagedXmlTree, buff);
      String output = new String(buff);
      // The managed string already holds a copy, so the buffer is released before returning.
      WRAP_CALL_delete(buff);

      return output;

  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose(bool disposing) {
    if (disposing) {
      this.DestructorCli();
    }
    else {
      this.DestructorCli_impl();
    }
  }

  public void Dispose() {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}
