#!/bin/bash
# Serves the site on http://127.0.0.1:8080: nginx passes each request to Mono's FastCGI server.
cd "$(dirname "$0")"
fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:9000 &
trap "kill $!" EXIT
nginx -c "$PWD/nginx.conf" -g 'daemon off;'
