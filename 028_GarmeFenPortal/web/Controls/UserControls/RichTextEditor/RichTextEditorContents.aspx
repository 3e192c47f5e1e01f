<%@ Page Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.RichTextEditor.RichTextEditorContents" %>
<%-- The rich text editor's editing frame: an empty document the editor writes its content into. --%>
<!DOCTYPE html>
<html>
<head><title></title></head>
<body></body>
</html>
